/*
 * Builds in-memory views of a plan-review comment from one joined query row (an
 * AggregateDataObject): the comment, its user text and resolved text, and its department, which is
 * looked up in the cached department list. DocumentCommentDetails adds the plan document,
 * discipline, sheet type and markup taken from the same row. CommentDetailsComparer orders comment
 * views by department prefix and then by display number.
 */
using System;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    public class CommentDetails
    {
        public PlanComment Comment;

        public PlanUserComment UserComment;

        public PlanResolvedComment ResolvedComment;

        public PlanDepartment Department;

        public String ReviewCycle;

        public CommentDetails(Session session, AggregateDataObject ado, DateTime commentLockDate)
        {
            Comment = new PlanComment(session, ado.GetDataObject<eplancomment>());
            UserComment = new PlanUserComment(session, ado.GetDataObject<eplanusercomment>());
            ResolvedComment = new PlanResolvedComment(session, ado.GetDataObject<eplanresolvedcomment>());
            // The department comes from the datasource-wide cached list, keyed by the comment's
            // department ID, rather than from the row itself.
            Department = PlanDepartment.GetDepartmentByIDFromCachedList(session, Comment.DepartmentID);

            // A text whose date is the empty-time marker was never written. Only written texts get
            // a lock state, and they are locked once the comment is no longer open. Unwritten
            // texts keep whatever Locked value their wrapper starts with.
            if (!BelviZaEmptyTime.IsBelviZaNull(UserComment.TextDate))
            {
                UserComment.Locked = !Comment.CommentIsOpen;
            }

            if (!BelviZaEmptyTime.IsBelviZaNull(ResolvedComment.TextDate))
            {
                ResolvedComment.Locked = !Comment.CommentIsOpen;
            }
        }
    }

    public class CommentDetailsComparer : IComparer<CommentDetails>
    {
        /// <summary>
        /// Departments sort by prefix, ignoring case. Within one prefix, comments sort by the
        /// numeric display part. For example, prefixes "abc" and "ABC" tie, and then display parts
        /// 4 and 12 give -1, which is unlike a text compare of "12" and "4".
        /// </summary>
        public int Compare(CommentDetails comment1, CommentDetails comment2)
        {
            int retVal = 0;

            int compareDepartments = String.Compare(comment1.Department.Prefix, comment2.Department.Prefix, true);
            if (compareDepartments != 0)
            {
                retVal = compareDepartments;
            }
            else
            {
                if (comment1.Comment.DisplayIDPart < comment2.Comment.DisplayIDPart)
                {
                    retVal = -1;
                }
                else if (comment1.Comment.DisplayIDPart > comment2.Comment.DisplayIDPart)
                {
                    retVal = 1;
                }
            }
            // Zero only when the prefixes match ignoring case and the display parts are equal.
            return retVal;
        }
    }

    /// <summary>
    /// Adds plan-document context from the same joined row. Discipline and sheet type are looked up
    /// in session-cached lists by the document's IDs.
    /// </summary>
    public class DocumentCommentDetails : CommentDetails
    {
        public PlanDoc Document;

        public PlanDiscipline Discipline;

        public PlanSheetType SheetType;

        public PlanCommentXMarkup CommentXMarkup;

        public DocumentCommentDetails(Session session, AggregateDataObject ado, DateTime commentLockDate)
            : base(session, ado, commentLockDate)
        {
            Document = new PlanDoc(ado.GetDataObject<eplandoc>());
            Discipline = PlanDiscipline.GetDisciplineByIDFromCachedList(session, Document.DisciplineID);
            SheetType = PlanSheetType.GetSheetTypeByIDFromCachedList(session, Document.SheetTypeID);
            // The markup table can be missing from the row. A null result becomes an empty
            // PlanCommentXMarkup, so the field is never null after construction.
            eplancommentxmarkup eplancommentxmarkup = ado.GetDataObject<eplancommentxmarkup>();
            CommentXMarkup = (eplancommentxmarkup == null) ?
                new PlanCommentXMarkup() :
                new PlanCommentXMarkup(session, eplancommentxmarkup);
        }
    }
}
