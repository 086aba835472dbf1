/*
 * Writes one plan-comment audit row per call. Each method creates a PlanCommentAuditEntry for the
 * session, sets the matching PlanCommentAction and the comment id, and saves it; the six methods
 * differ only in the action they record, and the comment id is passed through unchecked.
 */
namespace Meldanix.Core.Audit
{
    public static class PlanCommentLogItem
    {
        /// <summary>
        /// Create is action 1; Modify, View, Delete, Reopen and Resolve below record 2 through 6 in
        /// that order.
        /// </summary>
        public static void LogCommentCreate(Session session, long commentID)
        {
            var log = AuditEntry.NewEntry<PlanCommentAuditEntry>(session);
            log.CommentAction = PlanCommentAuditEntry.PlanCommentAction.Create;
            log.CommentID = commentID;
            log.Save();
        }

        public static void LogCommentModify(Session session, long commentID)
        {
            var log = AuditEntry.NewEntry<PlanCommentAuditEntry>(session);
            log.CommentAction = PlanCommentAuditEntry.PlanCommentAction.Modify;
            log.CommentID = commentID;
            log.Save();
        }

        /// <summary>
        /// Viewing is logged the same way as changes, so each read of a comment that calls this
        /// adds a row.
        /// </summary>
        public static void LogCommentView(Session session, long commentID)
        {
            var log = AuditEntry.NewEntry<PlanCommentAuditEntry>(session);
            log.CommentAction = PlanCommentAuditEntry.PlanCommentAction.View;
            log.CommentID = commentID;
            log.Save();
        }

        public static void LogCommentDelete(Session session, long commentID)
        {
            var log = AuditEntry.NewEntry<PlanCommentAuditEntry>(session);
            log.CommentAction = PlanCommentAuditEntry.PlanCommentAction.Delete;
            log.CommentID = commentID;
            log.Save();
        }

        public static void LogCommentReopen(Session session, long commentID)
        {
            var log = AuditEntry.NewEntry<PlanCommentAuditEntry>(session);
            log.CommentAction = PlanCommentAuditEntry.PlanCommentAction.Reopen;
            log.CommentID = commentID;
            log.Save();
        }

        public static void LogCommentResolve(Session session, long commentID)
        {
            var log = AuditEntry.NewEntry<PlanCommentAuditEntry>(session);
            log.CommentAction = PlanCommentAuditEntry.PlanCommentAction.Resolve;
            log.CommentID = commentID;
            log.Save();
        }
    }
}
