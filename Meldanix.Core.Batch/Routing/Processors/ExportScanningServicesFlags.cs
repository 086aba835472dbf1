using System;

namespace Meldanix.Core.Batch.Routing.Processors
{
    /// <summary>
    /// Specifies on/off flags for the Scanning Services export.
    /// </summary>
    [Flags]
    public enum ExportScanningServicesFlags
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// None specified.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Specifies that the file location for export should
        /// include the batch ID as part of the folder name.
        /// </summary>
        BatchIDInFolderName = 0x1,

        /// <summary>
        /// Specifies that the file location for export should
        /// include the date and time as part of the folder name.
        /// </summary>
        DateTimeInFolderName = 0x2,

        /// <summary>
        /// Specifies that the file location for export should
        /// include the date as part of the folder name.
        /// </summary>
        DateInFolderName = 0x4,

        /// <summary>
        /// Specifies that the report file placed in the export
        /// should be prefixed with the folder name in which the
        /// document files are placed.
        /// </summary>
        PrefixReportWithFolderName = 0x8,

        /// <summary>
        /// Specifies that the document files placed in the export
        /// should have single page documents exported.
        /// </summary>
        ExportSinglePageFiles = 0x10,

        /// <summary>
        /// Specifies that the rotation of pages for export should
        /// not be applied.
        /// </summary>
        DontApplyImageOrientation = 0x20,

        /// <summary>
        /// Specifies the full path (including the drive letter instead of the UNC path to the file
        /// </summary>
        FullPathFileTag = 0x40
    }
}
