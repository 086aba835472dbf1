using System;

namespace Meldanix.Core.Batch.Routing.Processors
{
    /// <summary>
    /// Specifies on/off flags for the Singularity interface export.
    /// </summary>
    [Flags]
    public enum ExportToSingularityFlags
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// None
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Specifies the output to docline 3.5 format.
        /// </summary>
        NonTranscriptImportFormat = 0x1,

        /// <summary>
        /// Specifies to create single page tiff per page and not muliple tiff pages per batch
        /// </summary>
        OutputSinglePageTiffPerPage = 0x2,

        /// <summary>
        /// Specifies to create sub-folder for each batch, only put index and tiff in there
        /// </summary>
        CreateSubFolderPerBatch = 0x4
    }
}
