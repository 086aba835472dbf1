/*
 * Adapts a hyperlink component into a view item that belongs to one view. Every member except the
 * view ID, the fixed Hyperlink type and the zero flags reads the component on each access, so
 * later changes to the component show through the adapter.
 */
using System;
using Meldanix.Common;
using Meldanix.Unity;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    public class ViewItemHyperLinkAdapter : IViewItemHyperlink, IV3AdaptedViewItem
    {
        private IHyperlink _hyperlinkComponent = null;
        private long _viewID = 0;

        /// <summary>
        /// Rejects a null component and any view ID of zero or less, so ViewID is always positive.
        /// </summary>
        public ViewItemHyperLinkAdapter(IHyperlink hyperlinkComponent, long viewID)
        {
            Guard.VerifyArgumentNotNull(hyperlinkComponent, "HyperlinkComponent", null, Array.Empty<object>());
            Guard.VerifyArgumentGreaterThanZero(viewID, "ViewID");

            _hyperlinkComponent = hyperlinkComponent;
            _viewID = viewID;
        }

        long ICoreObjectIndexedById.ID
        {
            get { return _hyperlinkComponent.ComponentID; }
        }

        string IViewItem.ItemName
        {
            get { return _hyperlinkComponent.Name; }
        }

        ItemType IViewItem.Type
        {
            get { return ItemType.Hyperlink; }
        }

        string IViewItem.DisplayName
        {
            get { return _hyperlinkComponent.DisplayName; }
        }

        string IViewItem.DisplayNameLocalized
        {
            get { return _hyperlinkComponent.DisplayNameLocalized; }
        }

        string IViewItem.HelpText
        {
            get { return _hyperlinkComponent.HelpTextLocalized; }
        }

        long IViewItem.SequenceID
        {
            // Ordering among the view's items follows the component's tab index.
            get { return _hyperlinkComponent.TabIndex; }
        }

        long IViewItem.ViewID
        {
            get { return _viewID; }
        }

        /// <summary>
        /// The link target is the component's Source value.
        /// </summary>
        string IViewItemHyperlink.Url
        {
            get { return _hyperlinkComponent.Source; }
        }

        /// <summary>
        /// Hyperlinks expose no optional settings, so the flags are always 0.
        /// </summary>
        long IViewItem.Flags => 0L;

        public string AdditionalCssClasses
        {
            get { return _hyperlinkComponent.CSSClass; }
        }

        public IReadOnlyDictionary<string, string> Styles
        {
            get { return _hyperlinkComponent.Styles; }
        }
    }
}
