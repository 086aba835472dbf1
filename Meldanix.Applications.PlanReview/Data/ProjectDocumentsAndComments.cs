using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    public class ProjectCommentWithUserAndResolved
    {
        public PlanComment Comment = null;

        public PlanUserComment UserComment = null;

        public PlanResolvedComment ResolvedComment = null;

        /// <summary>
        /// Zero-based page for the user comment, clamped at 0. For example, stored page 3 gives
        /// index 2, and stored page 0 or no user comment gives 0.
        /// </summary>
        public long PageIndex
        {
            get
            {
                if ((UserComment == null) || (UserComment.PageNumber <= 0))
                {
                    return 0;
                }
                else
                {
                    return (UserComment.PageNumber - 1); // Page numbers are stored 1-relative, but need to be 0-relative when used
                }
            }
        }
    }


    /// <summary>
    /// Holds a project's documents and comments together with lookup maps between them.
    /// </summary>
    public class ProjectDocumentsAndComments
    {
        public PlanDocList Documents = new PlanDocList();

        public List<ProjectCommentWithUserAndResolved> Comments = new List<ProjectCommentWithUserAndResolved>();

        // Should map comment number to document number.
        public Dictionary<long, PlanDoc> CommentToDocumentMap = new Dictionary<long, PlanDoc> { };

        // Should map document number to page index when getting page count
        public Dictionary<long, long> PlanDocPageIndex = new Dictionary<long, long>();
    }
}
