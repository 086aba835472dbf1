/*
 * Adapts a label component into a plain view item for one view, reading names, help text, CSS
 * classes and styles from the component on each access. The type is always Label and the flags are
 * always 0. Unlike the hyperlink adapter, the sequence ID does not come from the component's tab
 * index.
 */
using System;
using Meldanix.Common;
using Meldanix.Unity;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    public class ViewItemLabelAdapter : IViewItem, IV3AdaptedViewItem
    {
        /// <summary>
        /// ILabel instance that this object is backed by
        /// </summary>
        private ILabel _labelComponent = null;

        /// <summary>
        /// ID of the view that the ILabel instance is a member of
        /// </summary>
        private long _viewID = 0;

        /// <summary>
        /// Throws on a null label or on a view ID of zero or less.
        /// </summary>
        public ViewItemLabelAdapter(ILabel labelComponent, long viewID)
        {
            Guard.VerifyArgumentNotNull(labelComponent, "LabelComponent", null, Array.Empty<object>());
            Guard.VerifyArgumentGreaterThanZero(viewID, "ViewID");

            _labelComponent = labelComponent;
            _viewID = viewID;
        }

        long ICoreObjectIndexedById.ID
        {
            get { return _labelComponent.ComponentID; }
        }

        string IViewItem.ItemName
        {
            get { return _labelComponent.Name; }
        }

        ItemType IViewItem.Type
        {
            get { return ItemType.Label; }
        }

        string IViewItem.DisplayName
        {
            get { return _labelComponent.DisplayName; }
        }

        string IViewItem.DisplayNameLocalized
        {
            get { return _labelComponent.DisplayNameLocalized; }
        }

        string IViewItem.HelpText
        {
            get { return _labelComponent.HelpTextLocalized; }
        }

        /// <summary>
        /// Every label reports a sequence of -1, whatever its component's settings.
        /// </summary>
        long IViewItem.SequenceID
        {
            get { return -1; }
        }

        long IViewItem.ViewID
        {
            get { return _viewID; }
        }

        /// <summary>
        /// Labels carry no optional settings, so no flag bits are ever set.
        /// </summary>
        long IViewItem.Flags => 0L;

        public string AdditionalCssClasses
        {
            get { return _labelComponent.CSSClass; }
        }

        public IReadOnlyDictionary<string, string> Styles
        {
            get { return _labelComponent.Styles; }
        }
    }
}
