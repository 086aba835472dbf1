using System.Linq;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Solutions;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Inherited from ViewItem, this class is represents a hyperlink on a screen as used in V2 mode.
    /// </summary>
    public class ViewItemHyperlink
                                  : ViewItem<rmviewitemhyperlink>,
                                    IViewItemHyperlink
    {
        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItemHyperlink class
        /// </summary>
        /// <param name="dataSourceName">The string data source name</param>
        /// <param name="viewItem">The data object which contains the underlying view item record</param>
        /// <param name="hyperlinkDataObject">The data object which contains the underlying hyperlink view item record</param>
        public ViewItemHyperlink(
            string dataSourceName,
            rmviewitem viewItem,
            IV2StyleProvider styleProvider,
            ILocalizedConfigItemProvider localizedConfigItemProvider,
            rmviewitemhyperlink hyperlinkDataObject)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, hyperlinkDataObject)
        { }

        #endregion Class Constructors

        #region IV2ViewItemHyperlink Members
        #region Properties

        /// <inheritdoc/>
        public override long ExtendedViewItemPrimaryID
        {
            // Unlike the other view item types, the hyperlink row's primary ID is the shared view
            // item ID itself, so setting either overwrites the other.
            get { return this.ExtendedViewItemDataObject.viewitemid; }
            set { this.ExtendedViewItemDataObject.viewitemid = value; }
        }

        /// <inheritdoc/>
        public string Url
        {
            get { return this.ExtendedViewItemDataObject.viewitemurl; }
            set { this.ExtendedViewItemDataObject.viewitemurl = value; }
        }

        /// <inheritdoc/>
        public HyperlinkOptions HyperlinkFlags
        {
            // Raw flags cast straight to the enum; undefined bits are kept.
            get { return (HyperlinkOptions)this.ExtendedViewItemDataObject.flags; }
            set { this.ExtendedViewItemDataObject.flags = (long)value; }
        }

        /// <inheritdoc/>
        public long Height
        {
            get { return this.ExtendedViewItemDataObject.height; }
            set { this.ExtendedViewItemDataObject.height = value; }
        }

        /// <inheritdoc/>
        public long Width
        {
            get { return this.ExtendedViewItemDataObject.width; }
            set { this.ExtendedViewItemDataObject.width = value; }
        }

        /// <inheritdoc/>
        public long Xpos
        {
            get { return this.ExtendedViewItemDataObject.xpos; }
            set { this.ExtendedViewItemDataObject.xpos = value; }
        }

        /// <inheritdoc/>
        public long Ypos
        {
            get { return this.ExtendedViewItemDataObject.ypos; }
            set { this.ExtendedViewItemDataObject.ypos = value; }
        }

        /// <inheritdoc/>
        public HyperlinkBrowserSettings BrowserSettings
        {
            // Browser settings are stored as a separate numeric column from the flags.
            get { return (HyperlinkBrowserSettings)this.ExtendedViewItemDataObject.browsersettings; }
            set { this.ExtendedViewItemDataObject.browsersettings = (long)value; }
        }

        #endregion Properties
        #endregion IV2ViewItemHyperlink Members

        #region Protected Members
        /// <summary>
        /// Sets the ViewItemID on the underyling extended view item data object.
        /// This is required because the primary view item table (RMViewItem) and this table, while both keyed on the view item ID """c
        /// not set identical on the database level.  This mimics the original implementation, that was driven by poor class and data object design.
        /// </summary>
        /// <param name="viewItemId">The new view item ID</param>
        protected override void SetExtendedViewItemId(long viewItemId)
        {
            // Writes the same column as ExtendedViewItemPrimaryID, so both stay equal after the ID
            // is set.
            this.ExtendedViewItemDataObject.viewitemid = viewItemId;
        }
        #endregion
    }
}
