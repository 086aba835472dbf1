using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     An interface which represents an ongoing processing operation for a given DocumentAttachment
    ///     Queue.
    /// </summary>
    internal interface IAttachmentTaskStatus
    {
        /// <summary>
        ///     The priority of the given queue.  High priority queues are proccessed immediately, whereas
        ///     normal priority queues are batch processed.
        /// </summary>
        PriorityLevel Priority { get; }

        /// <summary>
        ///     Return the count of the Jobs which have been run for a given
        ///     Document attachment operation.
        ///     This can represent an immediate processing operation, or a recurring one.  It is a generic
        ///     system.
        /// </summary>
        long Count { get; }

        /// <summary>
        ///     Adds an arbitrary number of document IDs to the pending list
        /// </summary>
        /// <param name="IDs"></param>
        void AddProcessingIDs(IEnumerable<long> IDs);

        /// <summary>
        ///     Removes a single documentID after it has been finished processing
        /// </summary>
        /// <param name="ID"></param>
        void RemoveProcessingID(long ID);
    }
}
