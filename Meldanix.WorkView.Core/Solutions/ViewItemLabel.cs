using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Solutions;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Instances of the ViewItemLabel class correspond to labels configured on the Custom Query Results Screens
    /// </summary>
    public class ViewItemLabel
                                : ViewItem<rmviewitemlabel>,
                                  IV2ViewItemLabel
    {
        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItemLabel class
        /// </summary>
        /// <param name="dataSourceName">The string data source name</param>
        /// <param name="viewItem">The data object which contains the underlying view item record</param>
        /// <param name="labelDataObject">The data object which contains the underlying label view item record</param>
        public ViewItemLabel(
            string dataSourceName,
            rmviewitem viewItem,
            IV2StyleProvider styleProvider,
            ILocalizedConfigItemProvider localizedConfigItemProvider,
            rmviewitemlabel labelDataObject)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, labelDataObject)
        { }

        #endregion Class Constructors

        #region IV2ViewItemLabel Members
        #region Properties

        /// <inheritdoc/>
        public override long ExtendedViewItemPrimaryID
        {
            // The primary ID and LabelID use the same column, so setting one changes the other.
            get { return this.ExtendedViewItemDataObject.viewitemlabelid; }
            set { this.ExtendedViewItemDataObject.viewitemlabelid = value; }
        }

        /// <inheritdoc/>
        public long LabelID
        {
            get { return this.ExtendedViewItemDataObject.viewitemlabelid; }
            set { this.ExtendedViewItemDataObject.viewitemlabelid = value; }
        }

        /// <inheritdoc/>
        public LabelOption LabelFlags
        {
            // Raw flags cast straight to the enum; no validation of the stored bits.
            get { return (LabelOption)this.ExtendedViewItemDataObject.flags; }
            set { this.ExtendedViewItemDataObject.flags = (long)value; }
        }

        #endregion Properties
        #endregion IV2ViewItemLabel Members

        #region Protected Members
        /// <summary>
        /// Sets the ViewItemID on the underyling extended view item data object.
        /// This is required because the primary view item table (RMViewItem) and this table, while both keyed on the view item ID """c
        /// not set identical on the database level.  This mimics the original implementation, that was driven by poor class and data object design.
        /// </summary>
        /// <param name="viewItemId">The new view item ID</param>
        protected override void SetExtendedViewItemId(long viewItemId)
        {
            // Keeps the label row's view item ID in step with the base view item ID.
            this.ExtendedViewItemDataObject.viewitemid = viewItemId;
        }
        #endregion
    }
}
