using System.Linq;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Solutions;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Inherited from ViewItem, this class is represents an iFrame on a screen as used in V2 mode.
    /// </summary>
    public class ViewItemIFrame
                                : ViewItem<rmviewitemframe>,
                                  IViewItemIFrame
    {
        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItemIFrame class
        /// </summary>
        /// <param name="dataSourceName">The string data source name</param>
        /// <param name="viewItem">The data object which contains the underlying view item record</param>
        /// <param name="iFrameDataObject">The data object which contains the underlying iFrame view item record</param>
        public ViewItemIFrame(
            string dataSourceName,
            rmviewitem viewItem,
            IV2StyleProvider styleProvider,
            ILocalizedConfigItemProvider localizedConfigItemProvider,
            rmviewitemframe iFrameDataObject)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, iFrameDataObject)
        { }

        #endregion Class Constructors

        #region IV2ViewItemIFrame Members
        #region Properties

        /// <inheritdoc/>
        public override long ExtendedViewItemPrimaryID
        {
            // Primary key of the frame row, separate from the view item ID column.
            get { return ExtendedViewItemDataObject.viewitemframeid; }
            set { ExtendedViewItemDataObject.viewitemframeid = value; }
        }

        /// <inheritdoc/>
        public string Url
        {
            get { return ExtendedViewItemDataObject.sourceurl; }
            set { ExtendedViewItemDataObject.sourceurl = value; }
        }

        /// <inheritdoc/>
        public IFrameOption IFrameFlags
        {
            get { return (IFrameOption)ExtendedViewItemDataObject.flags; }
            set { ExtendedViewItemDataObject.flags = (long)value; }
        }

        /// <inheritdoc/>
        public bool AllowSameOrigin
        {
            // Each Allow property maps to one IFrameOption bit in the shared flags column.
            get { return GetFlag(IFrameOption.SameOrigin); }
            set { SetFlag(value, IFrameOption.SameOrigin); }
        }

        /// <inheritdoc/>
        public bool AllowTopNavigation
        {
            get { return GetFlag(IFrameOption.TopNavigation); }
            set { SetFlag(value, IFrameOption.TopNavigation); }
        }

        /// <inheritdoc/>
        public bool AllowForms
        {
            get { return GetFlag(IFrameOption.Forms); }
            set { SetFlag(value, IFrameOption.Forms); }
        }

        /// <inheritdoc/>
        public bool AllowScripts
        {
            get { return GetFlag(IFrameOption.Scripts); }
            set { SetFlag(value, IFrameOption.Scripts); }
        }

        /// <inheritdoc/>
        public bool AllowPresentation
        {
            get { return GetFlag(IFrameOption.Presentation); }
            set { SetFlag(value, IFrameOption.Presentation); }
        }

        /// <inheritdoc/>
        public bool Seamless
        {
            get { return GetFlag(IFrameOption.Seamless); }
            set { SetFlag(value, IFrameOption.Seamless); }
        }

        /// <inheritdoc/>
        public bool ShowLabel
        {
            get { return GetFlag(IFrameOption.ShowLabel); }
            set { SetFlag(value, IFrameOption.ShowLabel); }
        }
        #endregion Properties
        #endregion IV2ViewItemIFrame Members

        #region Protected Members
        /// <summary>
        /// Sets the ViewItemID on the underyling extended view item data object.
        /// This is required because the primary view item table (RMViewItem) and this table, while both keyed on the view item ID """c
        /// not set identical on the database level.  This mimics the original implementation, that was driven by poor class and data object design.
        /// </summary>
        /// <param name="viewItemId">The new view item ID</param>
        protected override void SetExtendedViewItemId(long viewItemId)
        {
            // Keeps the frame row's view item ID in step with the base view item ID.
            ExtendedViewItemDataObject.viewitemid = viewItemId;
        }
        #endregion

        #region Private Members

        /// <inheritdoc/>
        public bool GetFlag(IFrameOption ao)
        {
            // Public here, unlike the private flag helpers on the filter and folder types.
            return FlagUtility.IsFlagSet(IFrameFlags, ao);
        }

        /// <inheritdoc/>
        public void SetFlag(bool setting, IFrameOption option)
        {
            // Works through the IFrameFlags property value rather than writing the data object
            // column directly.
            IFrameFlags = FlagUtility.SetFlag(IFrameFlags, option, setting);
        }
        #endregion
    }
}
