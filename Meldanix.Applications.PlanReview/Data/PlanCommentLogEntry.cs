/*
 * Plain record of one comment action: which comment, who acted, when, and what action.
 */
using System;
using Meldanix.Core.Audit;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanCommentLogEntry
    {
        public long CommentID;
        public string UserName;
        public DateTime LogDate;
        public PlanCommentAuditEntry.PlanCommentAction Action;
    }
}
