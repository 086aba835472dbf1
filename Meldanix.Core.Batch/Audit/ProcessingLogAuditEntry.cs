using System;

using Meldanix.Core.Audit;
using Meldanix.Core.Security;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Batch.Audit
{
    /// <summary>
    /// Audit entry for the processinglog table.
    /// </summary>
    internal class ProcessingLogAuditEntry : DBAuditBase<processinglog>
    {
        //
        //  Processing Log Actions
        //
        private const long BatchAction = 0x10000; // Start log num

        /// <summary>
        /// Each value is BatchAction plus an offset, so every event carries 1 in its upper bits and
        /// the offset in its low 16 bits once split by LogAction.
        /// </summary>
        public enum ProcessingLogEvent : long
        {
            BatchPurged = BatchAction + 2,
            BatchCreated = BatchAction + 11
        };

        // Internal storage for Batch Parse File number.
        private long _parseFileNum = 0;

        // Internal storage for BatchItem VerifyItemNum.
        private long _verifyItemNum = 0;

        /// <summary>
        /// Sets the user ID for this audit entry.
        /// </summary>
        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }

        /// <summary>
        /// Sets the workstation ID for this audit entry.
        /// </summary>
        protected sealed override long WorkstationId
        {
            set { DataObject.registernum = value; }
        }

        /// <summary>
        /// Sets the log time at the point this object is serialized.
        /// </summary>
        protected sealed override DateTime LogTime
        {
            set { DataObject.logdate = value; }
        }

        /// <summary>
        /// Sets the severity level for this log entry.
        /// </summary>
        protected sealed override long SeverityFlag
        {
            set { DataObject.severityflag = value; }
        }

        /// <summary>
        /// Sets the trace level of this log entry.
        /// </summary>
        protected sealed override long TraceLvl
        {
            set { DataObject.tracelvl = value; }
        }

        /// <summary>
        /// Gets / Sets batch action enumeration.
        /// </summary>
        protected sealed override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }

        /// <summary>
        /// Gets / Sets batch subaction enumeration.
        /// </summary>
        protected sealed override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }

        /// <summary>
        /// Gets / Sets Processing log action enumeration.
        /// </summary>
        public virtual ProcessingLogEvent LogAction
        {
            // The stored action number is the high part and the subaction the low 16 bits, so
            // BatchCreated (0x1000B) reads back from actionnum 1 and subactionnum 11.
            get { return (ProcessingLogEvent)((this.Action << 16) | this.SubAction); }
            set
            {
                // Splitting the enum value into two columns: 0x10002 gives action 1 and subaction
                // 2, matching the layout the getter rebuilds.
                long action = (Convert.ToInt64(value) >> 16);
                long subaction = (Convert.ToInt64(value) & 0xFFFF);

                this.Action = action;
                this.SubAction = subaction;
            }
        }

        /// <summary>
        /// Gets/Sets the batch parse file number.
        /// </summary>
        protected long ParseFileNum
        {
            get { return _parseFileNum; }
            set { _parseFileNum = value; }
        }

        /// <summary>
        /// Gets/Sets the verifyitemnum for this log event
        /// </summary>
        internal long VerifyItemNum
        {
            get
            {
                return _verifyItemNum;
            }
            set
            {
                _verifyItemNum = value;
            }
        }

        /// <summary>
        /// Sets a final set of properties in the object right before the save
        /// operation.
        /// </summary>
        protected override void OnBeforeSave()
        {
            // This really isn't the right place to do this, it would appear,
            // but the constructor doesn't work because the derived class has
            // not yet set Action and SubAction.
            this.LogAction = this.LogAction;

            // A zero parse file number is left unwritten, so whatever parsefilenum the data object
            // already holds is kept.
            if (this.ParseFileNum != 0)
            {
                DataObject.parsefilenum = this.ParseFileNum;
            }

            // Zero is written explicitly here as well, so verifyitemnum never keeps an earlier
            // value into the save.
            if (this.VerifyItemNum != 0)
            {
                DataObject.verifyitemnum = this.VerifyItemNum;
            }
            else
            {
                DataObject.verifyitemnum = 0;
            }
            // These two columns are always reset to zero on save, whatever was set before.
            DataObject.extrainfo1 = 0;
            DataObject.isacknowledged = 0;
        }
    }
}
