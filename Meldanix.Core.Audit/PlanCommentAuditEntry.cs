/*
 * Audit entry for plan comments stored in eplancommentlog. The sealed overrides route the base
 * class's user, workstation, time, severity, trace, action and subaction values to their columns,
 * and CommentAction exposes the action column as a PlanCommentAction.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Audit
{
    public class PlanCommentAuditEntry : DBAuditBase<eplancommentlog>
    {
        #region Actions

        /// <summary>
        /// These values are written to actionnum as they are, without the category-and-subaction
        /// split the other log types here use; Resolve, for example, is stored as 6.
        /// </summary>
        public enum PlanCommentAction : long
        {
            Create = 1,
            Modify = 2,
            View = 3,
            Delete = 4,
            Reopen = 5,
            Resolve = 6
        }

        #endregion Actions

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

        public long ID
        {
            get { return DataObject.epcommentlognum; }
            set { DataObject.epcommentlognum = value; }
        }

        public long CommentID
        {
            get { return DataObject.epcommentnum; }
            set { DataObject.epcommentnum = value; }
        }

        /// <summary>
        /// A cast round trip: setting Resolve stores 6 in Action, and reading back an actionnum
        /// with no matching member yields an unnamed enum value rather than an error.
        /// </summary>
        public PlanCommentAction CommentAction
        {
            get { return (PlanCommentAction)Action; }
            set { Action = (long)value; }
        }
    }
}
