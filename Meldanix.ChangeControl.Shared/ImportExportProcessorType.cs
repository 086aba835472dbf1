using System.ComponentModel;

namespace Meldanix.ChangeControl.Shared {
    /// <summary>
    /// Each Description holds a localized string constant used for the display name.
    /// ImportProcessor is pinned to 0 and the rest follow in order, so reordering members changes
    /// their stored values.
    /// </summary>
    public enum ImportExportProcessorType {
        /// <summary>
        /// An import process is occurring
        /// </summary>
        [Description("STR_IE_IMPORTPROCESS")]
        ImportProcessor = 0,

        /// <summary>
        /// An export process is occurring
        /// </summary>
        [Description("STR_IE_EXPORTPROCESS")]
        ExportProcessor,

        /// <summary>
        /// Solution installation package is being processed
        /// </summary>
        [Description("STR_SOL_INSTALLATION")]
        SolutionInstallation,

        /// <summary>
        /// Solution is being exported
        /// </summary>
        [Description("STR_SOL_EXPORT_TITLE")]
        SolutionExport
    }
}
