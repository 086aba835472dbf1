using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanDCxReviewType
    /// </summary>
    public class PlanDCxReviewType : DataObjectContainer<eplandcxreviewtype>
    {
        #region Public Constructor

        /// <summary>
        /// Links a standard comment to a review type and a department.
        /// </summary>
        public PlanDCxReviewType()
            : base()
        {

        }

        #region Null Cache

        /// <summary>
        /// Wraps an existing link record instead of creating a new one.
        /// </summary>
        public PlanDCxReviewType(eplandcxreviewtype eplandcxreviewtype)
            : base()
        {
            this.dataObject = eplandcxreviewtype;
        }
      
        #endregion

        /// <summary>
        /// Gets or sets the epdefcommentnum for the PlanDCxReviewType object.
        /// </summary>
        public long CommentID { get { return this.dataObject.epdefcommentnum; } set { this.dataObject.epdefcommentnum = value; } }

        /// <summary>
        /// Gets or sets the epreviewtypenum for the PlanDCxReviewType object.
        /// </summary>
        public long ReviewTypeID { get { return this.dataObject.epreviewtypenum; } set { this.dataObject.epreviewtypenum = value; } }

        /// <summary>
        /// Gets or sets the epdepartmentnum for the PlanDCxReviewType object.
        /// </summary>
        public long DepartmentTypeID { get { return this.dataObject.epdepartmentnum; } set { this.dataObject.epdepartmentnum = value; } }

        #endregion

        #region Public Static

        /// <summary>
        /// Replaces the mappings: existing review-type links are removed first, then the given list
        /// is added. An empty list leaves no links at all.
        /// </summary>
        public static void UpdateReviewTypexComments(Session session, PlanDCxReviewTypeList dcxReviewType)
        {
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            // Removal must come before the add, or the new rows would be mixed with the old ones.
            pcda.RemoveReviewTypexStandardComment();
            if (dcxReviewType.Count > 0)
            {
                pcda.AddReviewTypexStandardComment(dcxReviewType);
            }
        }
        #endregion
    }
}
