using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl.ApprovalDelegation
{
    public class ApprovalDelegationListDataSourceView : XmlOBDataSourceView
    {
        /// <summary>
        /// Internal, so this view is created only from this assembly, through
        /// ApprovalDelegationListDataSource.EnsureView.
        /// </summary>
        internal ApprovalDelegationListDataSourceView(XmlOBDataSource owner, string name)
            : base(owner, name)
        {

        }



        /// <summary>Gets a value indicating whether the model supports server-side sorting.</summary>
        /// <returns>The default value is true.</returns>
        public override bool CanSort
        {
            get
            {
                // Sorting is supported by the view, but ApprovalDelegationList turns sorting off
                // in the grid.
                return true;
            }
        }
    }
}
