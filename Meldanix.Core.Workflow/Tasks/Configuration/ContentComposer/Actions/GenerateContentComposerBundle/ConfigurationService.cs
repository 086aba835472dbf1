/*
 * Supplies the starting configuration for a new Generate Content Composer Bundle action and
 * reports that the task supports property bags. The typed Configuration class is bound through the
 * generic base.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// Seeds each listed key with an empty or off value: item references become ItemID.None,
        /// text becomes an empty string and each flag is false.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set(PropertyNames.CCProfileID, ItemID.None);
            args.Configuration.Set(PropertyNames.SelectedSystem, string.Empty);
            args.Configuration.Set(PropertyNames.SelectedBundle, string.Empty);
            // The literal is 0L, so the value is stored as a long, the type that the configuration
            // reader and the report request under this key.
            args.Configuration.Set(PropertyNames.SystemSource, 0L);
            args.Configuration.Set(PropertyNames.SystemFromProperty, string.Empty);
            args.Configuration.Set(PropertyNames.BundleFromProperty, string.Empty);
            args.Configuration.Set(PropertyNames.DownloadPreview, false);
            args.Configuration.Set(PropertyNames.TempDocumentID, ItemID.None);
            args.Configuration.Set(PropertyNames.DownloadPropertyName, string.Empty);
            args.Configuration.Set(PropertyNames.RelatedKeywordTypeID, ItemID.None);
            args.Configuration.Set(PropertyNames.SerializationTypeId, ItemID.None);
            args.Configuration.Set(PropertyNames.IncludeWorkflowProperties, false);
            args.Configuration.Set(PropertyNames.IncludeCurrentDocumentDocPopURL, false);
            args.Configuration.Set(PropertyNames.IncludeCurrentDocumentBytes, false);
            args.Configuration.Set(PropertyNames.IncludeRelatedDocuments, false);
            args.Configuration.Set(PropertyNames.IncludeRelatedDocumentsDocPopURL, false);
            args.Configuration.Set(PropertyNames.IncludeRelatedDocumentBytes, false);
        }
    }
}
