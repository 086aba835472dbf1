using Schema = FenteLor;
using System.Collections.Generic;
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
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using Meldanix.Common;

    /// <summary>
    /// Represents a parsed queue row in the parsed queue table. This object is
    /// similar to ParsedQueueDataObject but allows access to the row in more
    /// strongly typed manner.
    /// </summary>
    internal sealed class ParsedQueue : IParsedQueue
    {
        /// <summary>
        /// Status codes compared by IsComplete and IsUncommited; other status values make both
        /// false.
        /// </summary>
        private const long CompleteStatus = 86L;
        private const long UncommittedStatus = 2L;

        public ParsedQueue(Schema.parsedqueue parsedQueue)
        {
            Guard.VerifyArgumentNotNull(parsedQueue, nameof(parsedQueue));
            DataObject = parsedQueue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParsedQueue"/> class.
        /// </summary>
        /// <param name="parsedQueue">Another <see cref="IParsedQueue"/> instance used to populate values.</param>
        public ParsedQueue(IParsedQueue parsedQueue)
        {
            // The copy takes BatchID, dates, status and flags but not ParseFileID, which keeps the
            // default of a new row.
            Guard.VerifyArgumentNotNull(parsedQueue, nameof(parsedQueue));

            // A new row is built so later changes never reach the source's data object.
            DataObject = new Schema.parsedqueue();
            BatchID = parsedQueue.BatchID;
            DateStarted = parsedQueue.DateStarted;
            DateEnded = parsedQueue.DateEnded;
            Status = parsedQueue.GetStatusValue();
            Flags = parsedQueue.GetFlagValue();
        }

        /// <summary>
        /// Gets an instance of a parsedqueue table row for easy database
        /// manipulation.
        /// </summary>
        public Schema.parsedqueue DataObject
        {
            // Every property reads and writes through this row, so changes show up in the row
            // passed to the first constructor.
            get;
        }

        /// <summary>
        /// Gets the BatchID.
        /// </summary>
        public long BatchID
        {
            get { return DataObject.batchnum; }
            private set { DataObject.batchnum = value; }
        }

        /// <summary>
        /// Gets the ParseFileID.
        /// </summary>
        public long ParseFileID
        {
            get { return DataObject.parsefilenum; }
            private set { DataObject.parsefilenum = value; }
        }

        /// <summary>
        /// Gets the DateStarted.
        /// </summary>
        public DateTime DateStarted
        {
            get { return DataObject.datestarted; }
            private set { DataObject.datestarted = value; }
        }

        /// <summary>
        /// Gets the DateEnded.
        /// </summary>
        public DateTime DateEnded
        {
            get { return DataObject.dateended; }
            private set { DataObject.dateended = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this record has finished processing.
        /// </summary>
        public bool IsComplete
        {
            get { return Status == CompleteStatus; }
        }

        /// <summary>
        /// Gets a value indicating whether this record is uncommitted.
        /// </summary>
        public bool IsUncommited
        {
            get { return Status == UncommittedStatus; }
        }

        /// <summary>
        /// Gets a value indicating whether async attachment loading is complete for this record.
        /// </summary>
        public bool IsAsyncAttachmentLoadingComplete
        {
            // True only when the async-attachment bit is set in processflag; other bits do not
            // affect it.
            get { return Flags.IsFlagSet(ParsedQueueFlags.PQPF_ASYNC_ATTACHMENT_COMPLETE); }
        }

        /// <summary>
        /// Gets or sets the Flags value.
        /// </summary>
        private long Flags
        {
            get { return DataObject.processflag; }
            set { DataObject.processflag = value; }
        }

        /// <summary>
        /// Gets or sets the Status value.
        /// </summary>
        private long Status
        {
            get { return DataObject.status; }
            set { DataObject.status = value; }
        }

        /// <inheritdoc cref="IParsedQueue.GetFlagValue"/>
        public long GetFlagValue()
        {
            return Flags;
        }

        /// <inheritdoc cref="IParsedQueue.GetStatusValue"/>
        public long GetStatusValue()
        {
            return Status;
        }
    }
}
