using System.Collections.Generic;

namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// The comments that could not be placed in a plan set: each names its document (item number,
    /// bookmark, revision number), the comment and the revision and page it was made on.
    /// </summary>
    public class PlanSetCommentErrors : List<PlanSetCommentErrors.CommentError>
    {
        public class CommentError
        {
            public long ItemNum { get; set; }

            public string BookmarkName { get; set; }

            public long DocumentRevisionNumber { get; set; }

            public string CommentIdentifier { get; set; }

            public long CommentRevisionNumber { get; set; }

            public long PageNumber { get; set; }
        }

        public void Add(long itemNum, string bookmarkName, long documentRevisionNumber, string commentIdentifier,
            long commentRevisionNumber, long pageNumber)
        {
            Add(new CommentError
            {
                ItemNum = itemNum,
                BookmarkName = bookmarkName,
                DocumentRevisionNumber = documentRevisionNumber,
                CommentIdentifier = commentIdentifier,
                CommentRevisionNumber = commentRevisionNumber,
                PageNumber = pageNumber,
            });
        }
    }
}
