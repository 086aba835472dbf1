/*
 * Typed list passed to UpdateReviewTypexComments, which first removes the existing review-type
 * links. An empty list therefore only clears them.
 */
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanDCxReviewTypeList
    ///  </summary>
    public class PlanDCxReviewTypeList : DataObjectList<PlanDCxReviewType>
    {
        #region Public

        public PlanDCxReviewTypeList()
        {

        }
        #endregion
    }
}
