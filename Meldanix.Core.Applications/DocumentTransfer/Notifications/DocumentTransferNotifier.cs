using System;
using Meldanix.Core.Applications.DocumentTransfer.Data;
using Meldanix.Logging;

namespace Meldanix.Core.Applications.DocumentTransfer.Notifications
{
    /// <summary>
    /// Base class for the different document transfer notifiers.
    /// </summary>
    public abstract class DocumentTransferNotifier : Meldanix.Core.Notifications.NotifierBase
    {
        /// <summary>
        /// Token names
        /// </summary>
        internal class DocumentTransferNotificationTokens
        {
            /// <summary>
            /// Creation/Receive date of Package
            /// </summary>
            public static string ProcessDate = "%D";

            /// <summary>
            /// Name of Batch Package
            /// </summary>
            public static string BatchName = "%N";

            /// <summary>
            /// ID of Batch Package
            /// </summary>
            public static string BatchNumber = "%B";

            /// <summary>
            /// Package Name
            /// </summary>
            public static string PackageName = "%P";

            /// <summary>
            /// Total pages in Package
            /// </summary>
            public static string TotalPages = "%G";

            /// <summary>
            /// Name of Package Type
            /// </summary>
            public static string PackageTypeName = "%T";

            /// <summary>
            /// Total documents in Package
            /// </summary>
            public static string TotalDocuments = "%O";

            /// <summary>
            /// Destination or Source Site
            /// </summary>
            public static string DestSrcSite = "%S";

            /// <summary>
            /// Current Package Status (Processing/Awaiting-Sending)
            /// </summary>
            public static string PackageStatus = "%A";

            /// <summary>
            /// User who created or received the Package
            /// </summary>
            public static string UserName = "%U";

            /// <summary>
            /// RemoteQueueID from sending side
            /// </summary>
            public static string RemoteQId = "%R";

            /// <summary>
            /// "%W" is filled only by ReceiveQueueNotifier. Send notices never supply it.
            /// </summary>
            public static string Warnings = "%W";
        }

        internal Session _session { get; set; }

        internal DocumentTransferDataAccess _dataAccess { get; set; }

        internal DocumentTransferNotifier(Session session)
            : base()
        {
            _session = session;
            // Every notifier opens its own data access on the session's data source, and all of
            // the token lookups go through it.
            _dataAccess = new DocumentTransferDataAccess(session.DataSourceName);
        }

        /// <summary>
        /// Populates the token map for the given notification
        /// </summary>
        /// <returns>true if successful; otherwise false</returns>
        public override bool PopulateTokenMap()
        {
            // Simple return true
            return true;
        }

        /// <summary>
        /// Checks to see if the status is out of bounds for a queue status.  If so, this
        /// sets it to -1 - invalid.
        /// </summary>
        /// <param name="status">Status to normalize.</param>
        /// <returns>Normalized status.</returns>
        internal long NormalizeErrorStatus(long status)
        {
            //if the status is out of bounds for a queue status, set it to -1 (error)
            QueueStatus qStatus = (QueueStatus)status;
            // Casting through ulong turns any negative status into a very large value. That means
            // a single comparison sends both negative values and values above 4 to -1, and only 0
            // to 4 pass through unchanged.
            ulong test = (ulong)(long)qStatus;
            if (test > 4)
            {
                status = -1;
            }
            return status;
        }
    }
}
