/*
 * Holds the property bag keys that the configuration, validation and report services use to store
 * and read the Call WCF Service settings, so every reader and writer of a setting goes through the
 * same string.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWCFService
{
	public static class PropertyNames
	{
		public static readonly string PROP_ServiceLocationID = "ServiceLocationID";
		public static readonly string PROP_ServiceLocation = "ServiceLocation";
		public static readonly string PROP_MetadataProtocol = "MetadataProtocol";
		public static readonly string PROP_UseAuthentication = "UseAuthentication";
		public static readonly string PROP_AuthUserName = "AuthUserName";
		public static readonly string PROP_AuthPassword = "AuthPassword";
		public static readonly string PROP_ContractName = "ContractName";
		public static readonly string PROP_EndPointName = "EndPointName";
		public static readonly string PROP_MethodName = "MethodName";
		public static readonly string PROP_BreakProcessingOnFailure = "BreakProcessingOnFailure";
		public static readonly string PROP_BreakProcessingOnServiceFault = "BreakProcessingOnServiceFault";
		/// <summary>
		/// The stored key spells TimeOut with a capital O, so code must use this field rather than
		/// retype the name.
		/// </summary>
		public static readonly string PROP_UseRequestTimeout = "UseRequestTimeOut";
		public static readonly string PROP_RequestTimeout = "RequestTimeout";
		public static readonly string PROP_UseCustomEndPoint = "UseCustomEndPoint";
		public static readonly string PROP_CustomEndPoint = "CustomEndPoint";
	}
}
