using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanDCxComment
    /// </summary>
    public class PlanDCxComment : DataObjectContainer<eplandcxcomment>
    {
        #region Properties

        /// <summary>
        /// Links one standard comment to one review comment.
        /// </summary>
        public PlanDCxComment()
            : base()
        {
        }

        #region Null Cache

        /// <summary>
        /// Wraps an existing link record instead of creating a new one.
        /// </summary>
        public PlanDCxComment(eplandcxcomment eplandcxcomment)
            : base()
        {
            this.dataObject = eplandcxcomment;
        }

        #endregion

        /// <summary>
        /// Gets or sets the DefCommentID for the PlanDCxComment object.
        /// </summary>
        public long DefCommentID { get { return this.dataObject.epdefcommentnum; } set { this.dataObject.epdefcommentnum = value; } }

        /// <summary>
        /// Gets or sets the CommentID for the PlanDCxComment object.
        /// </summary>
        public long CommentID { get { return this.dataObject.epcommentnum; } set { this.dataObject.epcommentnum = value; } }

        #endregion

        #region Public Static

        /// <summary>
        /// Stores the associations between standard comments and comments
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="eplandcxcomment">PlanDCxCommentList</param>
        public static void AddCommentxStandardComment(Session session, PlanDCxCommentList eplandcxcomment)
        {
            // For an empty list nothing is written, so the data access call is skipped.
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            if (eplandcxcomment.Count > 0)
            {
                pcda.AddCommentxStandardComment(eplandcxcomment);
            }
        }

        #endregion
    }
}
