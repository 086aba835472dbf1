/*
 * Typed list of PlanCommentXMarkup links, as returned by GetLinksForMarkups and
 * GetCommentLinksForMarkupLayer. It adds no members of its own.
 */
using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Serialization;
using Meldanix.Types.Emit;


namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanCommentXMarkupList
    /// </summary>
    public class PlanCommentXMarkupList : DataObjectList<PlanCommentXMarkup>
    {
        #region Public

        public PlanCommentXMarkupList()
        {

        }

        #endregion
    }
}
