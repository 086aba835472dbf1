/*
 * Supplies defaults for a create PDF/TIFF action by filling in the packed flag property and
 * switching break-processing-on-failure on. Defaults are merged into the flags only when no bit
 * above the lowest two is present.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePDFTiffFile
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Actions.CreatePdfTiffFile;

    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            long flags = 0;
            // The ~3 mask ignores the lowest two bits. A stored 1 counts as unset, so the defaults
            // are OR'd in and bit 0 is kept, while a stored 4 leaves the flags untouched.
            if (!args.Configuration.TryGetValue(TaskConfiguration.FlagPropertyKey, out flags) || (flags & ~3) == 0)
            {
                // The defaults are PDF output, inherit all keywords, and a rendition of the active
                // document.
                flags |= (long)TaskConfiguration.CreatePdfTiffFileFlags.CreatePdfFile;
                flags |= (long)TaskConfiguration.CreatePdfTiffFileFlags.InheritAllKeywords;
                flags |= (long)TaskConfiguration.CreatePdfTiffFileFlags.CreateTiffAsRenditionOfActiveDocument;
                args.Configuration.Set(TaskConfiguration.FlagPropertyKey, flags);
            }

            // Sits outside the if, so break on failure becomes true on every call, even when the
            // stored flags were kept.
            args.Configuration.Set(TaskConfiguration.BreakProcessingOnFailurePropertyKey, true);
        }
    }
}
