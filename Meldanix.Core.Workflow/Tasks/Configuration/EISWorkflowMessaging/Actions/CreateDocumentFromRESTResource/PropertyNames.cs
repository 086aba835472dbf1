/*
 * Defines the key strings under which the REST action's settings are stored in its task
 * configuration. The configuration, report and dependency services all look up values by these
 * keys.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
{
	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.Workflow.Tasks;

	using Meldanix.Workflow.Tasks;

	public static class PropertyNames
	{
		public static readonly string OffRampID = "OffRampID";
		public static readonly string OperationName = "OperationName";
		/// <summary>
		/// Several key strings differ from their field names, for example OverrideLocationUriProp,
		/// AuthnObject, HttpStatusProperty, OverrideOption, fileExtension and fileExtProp. Changing
		/// a string means values saved under the old key are no longer found.
		/// </summary>
		public static readonly string OverrideLocationUriProperty = "OverrideLocationUriProp";

		public static readonly string RestOperationObjectAsString = "RestOperationObjectAsString";
		public static readonly string AuthInfoObjectAsString = "AuthnObject";

		public static readonly string DocumentTypeGroupItemID = "DocumentTypeGroupItemID";
		public static readonly string DocumentTypeItemID = "DocumentTypeItemID";

		public static readonly string UseStagingLocationFromProperty = "UseStagingLocationFromProperty";
		public static readonly string StagingLocationPropertyName = "StagingLocationPropertyName";
		public static readonly string NetworkLocationName = "NetworkLocationName";

		public static readonly string ErrorMessageProperty = "ErrorMessageProperty";
		public static readonly string DocumentHandleProperty = "DocumentHandleProperty";
		public static readonly string HTTPStatusProperty = "HttpStatusProperty";

		public static readonly string OverrideFileTypeOption = "OverrideOption";
		public static readonly string FileExtensionConstant = "fileExtension";
		public static readonly string FileExtensionPropertyValue = "fileExtProp";
	}
}
