using Meldanix.Types;
using System;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Stores information about the progress of an export operation
    /// </summary>
    public class ExportProgressInfo
    {
        /// <summary>
        /// The steps of the export process
        /// </summary>
        public enum ExportStatus
        {
            /// <summary>
            /// Preparing for the export
            /// </summary>
            Preparing = 0,

            /// <summary>
            /// Export operation is in progress
            /// </summary>
            Exporting,

            /// <summary>
            /// Archiving export file in OnBase
            /// </summary>
            ArchivingToOnBase,

            /// <summary>
            /// Downloading export file
            /// </summary>
            DownloadingExportFile,

            /// <summary>
            /// Saving export file
            /// </summary>
            SavingExportFile
        }

        /// <summary>
        /// Constructor of ExportProgressInfo
        /// </summary>
        /// <param name="status">Status of the export process</param>
        public ExportProgressInfo(ExportStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Constructor of ExportProgressInfo
        /// </summary>
        /// <param name="status">Status of the export process</param>
        /// <param name="count">The number of repository items that are in progress for the given status</param>
        /// <param name="totalCount">The total number of repository items in the given export</param>
        public ExportProgressInfo(ExportStatus status, long count, long totalCount)
        {
            Status = status;
            Count = count;
            TotalCount = totalCount;
        }

        /// <summary>
        /// Constructor of ExportProgressInfo
        /// </summary>
        /// <param name="element">Element created by calling ToElement</param>
        public ExportProgressInfo(Element element)
        {
            // This reads the keys written by ToElement. A missing key or a non-numeric value will
            // make Convert throw. Unknown status numbers are cast to ExportStatus without any
            // check.
            Status = (ExportStatus)Convert.ToInt64(element["Status"]);
            Count = Convert.ToInt64(element["Count"]);
            TotalCount = Convert.ToInt64(element["TotalCount"]);
        }

        /// <summary>
        /// Status of the export process
        /// </summary>
        public ExportStatus Status { get; private set; }

        /// <summary>
        /// The number of repository items that are in progress for the given status
        /// </summary>
        public long Count { get; set; }

        /// <summary>
        /// The total number of repository items in the given export
        /// </summary>
        public long TotalCount { get; set; }

        /// <summary>
        /// Creates an Element associated with this object.
        /// </summary>
        /// <returns>An Element associated with this object.</returns>
        public Element ToElement()
        {
            // The status is stored as a long so that the Element constructor can read it back. For
            // example, ArchivingToOnBase is written as 2.
            return new Element()
            {
                ["Status"] = (long)Status,
                ["Count"] = Count,
                ["TotalCount"] = TotalCount
            };
        }
    }
}
