/*
 * Supplies the REST action's configuration service, which reports support for property bags and
 * seeds a new configuration with default values. Item ID keys start as ItemID.None and text keys
 * as empty strings. The staging flag starts as false and the file type option as
 * DefaultDocTypeFileExtension.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
{
	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.Workflow.Tasks;

	using Meldanix.Workflow.Tasks;

	internal class ConfigurationService
		: ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService(
			ConfigurationModule module,
			ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags { get { return true; } }

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set(PropertyNames.OffRampID, ItemID.None);
			args.Configuration.Set(PropertyNames.OperationName, string.Empty);
			args.Configuration.Set(PropertyNames.RestOperationObjectAsString, string.Empty);
			args.Configuration.Set(PropertyNames.OverrideLocationUriProperty, string.Empty);
			args.Configuration.Set(PropertyNames.DocumentTypeGroupItemID, ItemID.None);
			args.Configuration.Set(PropertyNames.DocumentTypeItemID, ItemID.None);
			args.Configuration.Set(PropertyNames.UseStagingLocationFromProperty, false);
			args.Configuration.Set(PropertyNames.NetworkLocationName, string.Empty);
			args.Configuration.Set(PropertyNames.StagingLocationPropertyName, string.Empty);
			// Stored as a long because the report service reads the option back as a long before
			// casting it to OverrideFileTypeOptions; with this default the report shows the
			// doc-type extension row.
			args.Configuration.Set(PropertyNames.OverrideFileTypeOption, (long)OverrideFileTypeOptions.DefaultDocTypeFileExtension);
			args.Configuration.Set(PropertyNames.FileExtensionConstant, string.Empty);
			args.Configuration.Set(PropertyNames.FileExtensionPropertyValue, string.Empty);
			args.Configuration.Set(PropertyNames.DocumentHandleProperty, string.Empty);
			args.Configuration.Set(PropertyNames.ErrorMessageProperty, string.Empty);
			args.Configuration.Set(PropertyNames.HTTPStatusProperty, string.Empty);
		}
	}
}
