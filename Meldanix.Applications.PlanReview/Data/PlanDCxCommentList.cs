/*
 * Typed list passed to PlanDCxComment.AddCommentxStandardComment, which calls the data layer only
 * when the list has entries.
 */
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanDCxCommentList
    /// </summary>
    public class PlanDCxCommentList : DataObjectList<PlanDCxComment>
    {
        #region Public

        public PlanDCxCommentList()
        {

        }

        #endregion
    }
}
