/*
 * Audit entry for records-management events stored in rimlog. Every RimLogEvent packs a category
 * in its high 16 bits and a subaction in the low 16, and LogAction converts between that code and
 * the separate action and subaction columns. Two extra numeric values and an optional effective
 * date are held in fields until OnBeforeSave, which first re-applies LogAction and then copies
 * them to the row.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Audit
{
    public class RimLogAuditEntry : DBAuditBase<rimlog>
    {
        #region Actions

        /// <summary>
        /// Grouped by category: 1 post, 2 folder transitions, 3 holds, 4 admin, 5 errors, 6 key
        /// types, 7 contents, 8 updates; FolderCutOff 0x00020004, for example, is action 2,
        /// subaction 4.
        /// </summary>
        public enum RimLogEvent : long
        {
            PostOpen = 0x00010001,
            PostClose = 0x00010002,
            PostCutOff = 0x00010003,
            FolderCreated = 0x00020001,
            FolderOpened = 0x00020002,
            FolderClosed = 0x00020003,
            FolderCutOff = 0x00020004,
            FolderAwaitApproval = 0x00020005,
            FolderDestroyed = 0x00020006,
            FolderPurged = 0x00020007,
            FolderRetained = 0x00020008,
            FolderDelete = 0x00020009,
            HoldPlaced = 0x00030001,
            HoldRemoved = 0x00030002,
            ApprovedDisposition = 0x00040001,     //Approved Disposition action performed, attached folders to the disposition queue
            RetPlanChanged = 0x00040002,     //Retention plan change, recalculates based on folder category
            OutOfTimeStampSigs = 0x00050001,
            DocTypeKeyTypeAdded = 0x00060001,     //Document Type Key Type added
            DocTypeKeyTypeRemoved = 0x00060002,     //Document Type Key Type removed
            FolderTypeKeyTypeAdded = 0x00060003,     //Folder Type Key Type Added
            FolderTypeKeyTypeRemoved = 0x00060004,     //Folder Type Key Type Removed
            DocAdded = 0x00070001,
            DocRemoved = 0x00070002,
            DocRemovedByFolderDeletion = 0x00070003,
            RetentionPlanUpdate = 0x00080001,
            DocumentAutofillUpdate = 0x00080002
        }

        #endregion Actions

        // Primaries (use with BAH)
        public const long AwaitingApproval_PrimaryAction = 0x02;
        // Subactions (use with BAH)
        public const long AwaitingApproval_Subaction = 0x05;

        // Primaries (use with BAH)
        public const long ApprovedDisposition_PrimaryAction = 0x04;
        // Subactions (use with BAH)
        public const long ApprovedDisposition_Subaction = 0x01;

        /// <summary>
        /// Category bases, each equal to the action number shifted left 16 bits; the public
        /// AwaitingApproval and ApprovedDisposition pairs above are FolderAwaitApproval and
        /// ApprovedDisposition split into their two halves.
        /// </summary>
        private const long PostAction = 0x00010000;
        private const long TransitionAction = 0x00020000;
        private const long HoldAction = 0x00030000;
        private const long AdminAction = 0x00040000;
        private const long ErrorAction = 0x00050000;
        internal const long KeyTypesAction = 0x00060000;
        private const long ContentsAction = 0x00070000;
        private const long UpdateAction = 0x00080000;

        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }
        protected sealed override long WorkstationId
        {
            // Workstation values are dropped; this entry writes no workstation column.
            set { }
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

        /// <summary>
        /// Subclasses may set the extra values, but only this class reads them, when they are
        /// copied to the row.
        /// </summary>
        private long _extraInfo1;
        protected long ExtraInfo1
        {
            private get { return _extraInfo1; }
            set { _extraInfo1 = value; }
        }

        private long _extraInfo2;
        protected long ExtraInfo2
        {
            private get { return _extraInfo2; }
            set { _extraInfo2 = value; }
        }

        /// <summary>
        /// Callers outside the assembly can set the date, but only code inside it can read it.
        /// </summary>
        private System.Nullable<DateTime> _effectiveDate;
        public System.Nullable<DateTime> EffectiveDate
        {
            internal get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }

        /// <summary>
        /// Virtual so a subclass can fix the event through its getter; the self-assignment in
        /// OnBeforeSave then stores that event using this setter.
        /// </summary>
        public virtual RimLogEvent LogAction
        {
            get { return (RimLogEvent)((Action << 16) | SubAction); }
            set
            {
                long primAction = System.Convert.ToInt64(value) >> 16;
                long subaction = System.Convert.ToInt64(value) & 0xFFFF;
                Action = primAction;
                SubAction = subaction;
            }
        }

        protected override void OnBeforeSave()
        {
            LogAction = LogAction;
            WriteTransientValues();
        }

        private void WriteTransientValues()
        {
            // Zero counts as unset, so a zero extra value leaves its column as it already was; a
            // null EffectiveDate is likewise skipped.
            if (ExtraInfo1 != 0)
                DataObject.extrainfo1 = ExtraInfo1;

            if (ExtraInfo2 != 0)
                DataObject.extrainfo2 = ExtraInfo2;

            if (EffectiveDate != null)
            {
                DataObject.effectivedate = EffectiveDate.Value;
            }
        }
    }
}
