
/*
 * Declares the call that returns an EIS message item's data as a string for a numeric item ID,
 * along with its method path, parameter keys and message item property keys.
 */
namespace Meldanix.Unity.EnterpriseIntegrationServer.Services
{
	internal interface IEISWorkflowMessagingServiceAccess
	{
		string GetMessageData(long eisMessageItemID);
	}
}

namespace Meldanix.Unity.EnterpriseIntegrationServer.Services.MeldanixServices.Formatters
{
	internal static class ElementProperties
	{
		internal static class EISMessageItem
		{
			public const string ID = "ID";
			public const string Name = "Name";
		}
	}
}

namespace Meldanix.Unity.EnterpriseIntegrationServer.Services.MeldanixServices
{
	internal static class ServiceMethods
	{
		internal static class EISWorkflowMessaging
		{
			/// <summary>
			/// The path names this call GetEISMessageItemData, unlike the GetMessageData member.
			/// </summary>
			public const string GetEISMessageItemData = "EISWorkflowMessaging\\GetEISMessageItemData";
		}
	}
	internal static class ServiceParameters
	{
		internal static class EISWorkflowMessaging
		{
			public const string msgItemData = "msgItemData";
			public const string msgItemID = "msgItemID";
		}
	}
}
