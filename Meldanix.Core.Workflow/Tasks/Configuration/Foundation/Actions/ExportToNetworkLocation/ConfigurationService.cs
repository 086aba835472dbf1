/*
 * Supplies the starting settings for a new export task by writing a fixed set of keys into
 * args.Configuration, and reports to the base class that property bags are supported.
 */
using Meldanix.Workflow.Tasks.Actions.ExportToNetworkLocation;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExportToNetworkLocation
{
    /// <summary>
    /// ConfigurationService for Export To Network Location Task
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Constructs a new Configuration Service with the provided ConfigurationModule
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc/>
        public override bool SupportsPropertyBags => true;

        /// <inheritdoc/>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // With these defaults, the report service shows document only, no compression and
            // break-on-failure checked. Keys not written here, such as SpecifyNetworkLocation,
            // UseDocHandle and SpecifyIndexFileName, are treated as true by the report when
            // absent.
            args.Configuration.Set("CompressContents", false);
            args.Configuration.Set("IncludeDocument", true);
            args.Configuration.Set("UseIndexFile", false);
            args.Configuration.Set("BreakProcessingOnFailure", true);
            // Enum settings are stored as long, matching the long reads and enum casts in the
            // report service.
            args.Configuration.Set("IndexFileMode", (long)TaskConfiguration.IndexFileModes.CreateNew);
            args.Configuration.Set("IndexFileCreateOrAppend", false);
            args.Configuration.Set("Delimiter", (long)TaskConfiguration.FieldDelimiterTypes.None);
            args.Configuration.Set("Seperator", (long)TaskConfiguration.SeparatorTypes.NewLine);
        }
    }
}
