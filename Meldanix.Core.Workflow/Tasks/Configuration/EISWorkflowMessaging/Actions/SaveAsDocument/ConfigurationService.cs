/*
 * Seeds a new save-as-document action's property bag with defaults: empty item IDs, no flags, not
 * added to workflow, document content from the document table, format taken from the document
 * format, and empty strings. The DocHandleProperty and kwdCollection keys are not set here, so
 * Configuration.ReadOverride leaves those properties null on a fresh bag, and WriteOverride then
 * writes them as empty strings.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("DocumentTypeGroupID", (IItemID)ItemID.None);
            args.Configuration.Set(CommonConfig.DocumentTypeID, (IItemID)ItemID.None);
            args.Configuration.Set("KeywordTypeID", (IItemID)ItemID.None);
            args.Configuration.Set(CommonConfig.Flags, 0L);
            args.Configuration.Set(CommonConfig.AddToWorkflow, false);
            args.Configuration.Set(CommonConfig.DocumentOption, (long)DocumentOptions.GetFromDocTable);
            args.Configuration.Set(CommonConfig.ExtractedDocumentPropertyValue, string.Empty);
            args.Configuration.Set(CommonConfig.OverrideOption, (long)OverrideOptions.FromDocumentFormat);
            args.Configuration.Set(CommonConfig.FileExtensionConstant, string.Empty);
            args.Configuration.Set(CommonConfig.FileExtensionPropertyValue, string.Empty);
        }
    }
}
