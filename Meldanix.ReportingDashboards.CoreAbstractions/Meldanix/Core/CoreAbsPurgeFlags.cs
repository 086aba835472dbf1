using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>Purge flags to specify what to remove from a document</summary>
    [Flags]
    public enum CoreAbsPurgeFlags : long
    {
        /// <summary>
        /// Specifies that all purge flags should be set
        /// other than IPurgeFlags.TransactionLog
        /// </summary>
        EverythingButLogs = 15,

        /// <summary>
        /// Specifies that no purge flags should be set
        /// </summary>
        None = 0,

        /// <summary>
        /// Specifies that the document should be purged
        /// </summary>
        Document = 1,

        /// <summary>
        /// Specifies that the document's keywords should be purged
        /// </summary>
        Keywords = 2,

        /// <summary>
        /// Specifies that the document's pages should be purged
        /// </summary>
        Pages = 4,

        /// <summary>
        /// Specifies that the document's page files should be purged
        /// </summary>
        PageFiles = 8,

        /// <summary>
        /// Specifies that the document transaction log should be purged
        /// </summary>
        TransactionLog = 16,

        /// <summary>
        /// Specifies that the document version will not be saved in the rollback table
        /// </summary>
        SecurePurge = 40
    }
}
