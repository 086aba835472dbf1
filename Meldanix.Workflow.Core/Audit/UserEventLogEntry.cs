/*
 * Base audit entry for workflow user events stored as wfuserevents rows. Each sealed override
 * writes straight into the data object, and OnBeforeSave fills the message text from
 * FormatMessage, which subclasses override. One event code packs Action and SubAction into a
 * single integer.
 */
using System;
using Meldanix.Core.Audit;
using FenteLor;

namespace Meldanix.Workflow.Core.Audit
{
    internal class UserEventLogEntry : DBAuditBase<wfuserevents>
    {
        /// <summary>
        /// Each value holds Action in the bits from 16 up and SubAction in the low 16 bits, so
        /// CheckedInLifeCycle, 196610, is Action 3 and SubAction 2.
        /// </summary>
        protected enum Events
        {
            EnteredWorkflowInbox = 65537,
            CheckedOutLifeCycle = 196609,
            CheckedInLifeCycle = 196610,
            ClassicOnlyActionOrRule = 262145,
            SysTaskExecutedByClassic = 262146,
            CaseSensitiveProps = 262147,
        }

        private const int UserActionMask = 1 << 16; // 0x10000
        private const int LCEventMask = 3 << 16;    // 0x30000
        private const int SunsetMask = 1 << 18;     // 0x40000

        protected Events Event
        {
            get { return (Events)((Action << 16) | SubAction); }
            set
            {
                // Only these four values are accepted. SysTaskExecutedByClassic,
                // CaseSensitiveProps or any other value throws ArgumentException before Action or
                // SubAction change.
                if (value != Events.EnteredWorkflowInbox &&
                    value != Events.CheckedOutLifeCycle &&
                    value != Events.CheckedInLifeCycle &&
                    value != Events.ClassicOnlyActionOrRule)
                {
                    throw new ArgumentException("Invalid Event type");
                }
                // Splits the code: 65537 (EnteredWorkflowInbox) gives Action 1 and SubAction 1,
                // which the getter joins back as (1 << 16) | 1.
                Action = Convert.ToInt64(value) >> 16;
                SubAction = Convert.ToInt64(value) & 0xFFFF;
            }
        }

        public long LifeCycleID
        {
            get { return DataObject.lcnum; }
            set { DataObject.lcnum = value; }
        }

        #region "DBAuditBase overrides"
        /// <summary>
        /// These overrides are write-only; each value goes into its row column and can only be read
        /// back through DataObject.
        /// </summary>
        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }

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

        protected virtual string FormatMessage()
        {
            return CustomMessage;
        }

        /// <summary>
        /// Runs just before the row is saved, so the message text reflects the entry's state at
        /// save time rather than at construction.
        /// </summary>
        protected sealed override void OnBeforeSave()
        {
            DataObject.messagetext = FormatMessage();
        }
        #endregion
    }
}
