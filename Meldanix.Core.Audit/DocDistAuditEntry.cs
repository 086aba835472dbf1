/*
 * Builds a document-distribution audit record on top of DBAuditBase, writing into a
 * FenteLor.docdistlog data object. The sealed overrides send the base audit fields straight into
 * its columns. The extra identifiers stay in private fields until OnBeforeSave copies the non-zero
 * ones across. One DocDistLogEvent value holds the action in its upper bits and the sub-action in
 * its low 16 bits, and LogAction converts between that value and the two columns.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Audit
{
    public class DocDistAuditEntry : DBAuditBase<FenteLor.docdistlog>
    {
        #region private variables
        /// <summary>
        /// Base for every DocDistLogEvent value; shifted right by 16 it yields action number 3. For
        /// example, Make = 196609 splits into Action 3 and SubAction 1.
        /// </summary>
        private const long Recipient = 196608;
        private long _extraInfo1;
        private long _recipientnum;
        private long _itemnum;
        private long _jobtype;
        private long _processclassnum;
        private long _institution;
        #endregion

        #region AuditEntry Overrides
        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }
        /// <summary>
        /// Property that allows you to set the registernum column of the DataObject for this audit entry.  
        /// This is preferred over setting DataObject.registernum directly.
        /// </summary>
        protected sealed override long WorkstationId
        {
            set { DataObject.registernum = value; }
        }
        protected sealed override DateTime LogTime
        {
            set { DataObject.logdate = value; }
        }
        protected sealed override long SeverityFlag
        {
            set { DataObject.severityflag = value; }
        }
        protected sealed override long TraceLvl
        {
            set { DataObject.tracelvl = value; }
        }
        protected sealed override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }
        protected sealed override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Combines the two columns as (Action &lt;&lt; 16) | SubAction, and the setter does the
        /// reverse, so Delete (196610) stores actionnum 3 and subactionnum 2. It is virtual, so a
        /// derived class can supply its own event through an overriding getter.
        /// </summary>
        internal virtual DocDistLogEvent LogAction
        {
            get { return ((DocDistLogEvent)((Action << 16) | SubAction)); }
            set
            {
                Int64 action = (Convert.ToInt64(value) >> 16);
                Int64 subAction = (Convert.ToInt64(value) & 0xFFFF);
                this.Action = action;
                this.SubAction = subAction;
            }
        }
        internal long ExtraInfo1
        {
            get { return _extraInfo1; }
            set { _extraInfo1 = value; }
        }
        internal long RecipientNum
        {
            get { return _recipientnum; }
            set { _recipientnum = value; }
        }
        internal long ItemNum
        {
            get { return _itemnum; }
            set { _itemnum = value; }
        }
        internal long JobType
        {
            get { return _jobtype; }
            set { _jobtype = value; }
        }
        internal long ProcessClassNum
        {
            get { return _processclassnum; }
            set { _processclassnum = value; }
        }
        internal long Institution
        {
            get { return _institution; }
            set { _institution = value; }
        }
        #endregion

        protected override void OnBeforeSave()
        {
            // Reads through the possibly overridden getter and writes back through the setter.
            // This puts an event chosen by a derived override of LogAction into actionnum and
            // subactionnum before saving, and keeps the stored sub-action within 16 bits.
            LogAction = LogAction;
            // A zero field counts as unset, so its column is left as it is rather than overwritten
            // with zero.
            if (ExtraInfo1 != 0)
            {
                DataObject.extrainfo1 = ExtraInfo1;
            }
            if (RecipientNum != 0)
            {
                DataObject.recipientnum = RecipientNum;
            }
            if (ItemNum != 0)
            {
                DataObject.itemnum = ItemNum;
            }
            if (JobType != 0)
            {
                DataObject.jobtype = JobType;
            }
            if (ProcessClassNum != 0)
            {
                DataObject.processclassnum = ProcessClassNum;
            }
            if (Institution != 0)
            {
                DataObject.institution = Institution;
            }
        }

        internal enum DocDistLogEvent : long
        {
            Make = Recipient + (0x0001 << 0),
            Delete = Recipient + (0x0001 << 1),
            Modify = Recipient + 0x0003
        }
    }
}
