/*
 * Declares calls that assign a document to mobile use or remove that assignment, both taking a
 * MobileDocumentProperties value, plus their method paths and the ItemID and UserID parameter
 * keys.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.Mobile.Services
{
	internal interface IMobileServiceAccess
	{
		void AssignToMobile(MobileDocumentProperties properties);
		void UnassignFromMobile(MobileDocumentProperties properties);
	}
}

namespace Meldanix.Unity.Mobile.Services.MeldanixServices
{
	internal static class ServiceMethods
	{
		internal static class Mobile
		{
			public const string AssignToMobile = "Mobile\\AssignToMobile";
			public const string UnassignFromMobile = "Mobile\\UnassignFromMobile";
		}
	}
	internal static class ServiceParameters
	{
		internal static class Mobile
		{
			public const string ItemID = "ItemID";
			public const string UserID = "UserID";
		}
	}
}
