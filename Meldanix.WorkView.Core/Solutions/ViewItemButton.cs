/*
 * Represents a button view item whose extended record stores the button mode, action ID and script
 * ID. The record also holds its own key and the owning view item's ID.
 */
namespace Meldanix.WorkView.Core.Solutions
{
    using Meldanix.Providers;
    using FenteLor;
    using Meldanix.WorkView.Solutions;
    using Meldanix.Types;
    using System;

    #region ViewItemButton

    public class ViewItemButton : ViewItem<rmviewitembutton>, IViewItemButton
    {
        public ViewItemButton(string dataSourceName, rmviewitem viewItem, IV2StyleProvider styleProvider, ILocalizedConfigItemProvider localizedConfigItemProvider, rmviewitembutton dObj)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, dObj)
        {
        }

        /// <summary>
        /// Will be an id
        /// </summary>
        public override long ExtendedViewItemPrimaryID
        {
            get
            {
                return this.ExtendedViewItemDataObject.viewitembuttonid;
            }
            set
            {
                this.ExtendedViewItemDataObject.viewitembuttonid = value;
            }
        }

        public ButtonMode Mode
        {
            get
            {
                // The stored long is narrowed to int before becoming a ButtonMode; the setter
                // stores the enum's numeric value.
                return (ButtonMode)(int)this.ExtendedViewItemDataObject.buttonmode;
            }

            set
            {
                this.ExtendedViewItemDataObject.buttonmode = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Action and script IDs are stored exactly as given; nothing here checks which one the
        /// mode uses.
        /// </summary>
        public long ActionID
        {
            get
            {
                return this.ExtendedViewItemDataObject.actionid;
            }
            set
            {
                this.ExtendedViewItemDataObject.actionid = value;
            }
        }

        public long ScriptID
        {
            get
            {
                return this.ExtendedViewItemDataObject.scriptid;
            }
            set
            {
                this.ExtendedViewItemDataObject.scriptid = value;
            }
        }

        /// <summary>
        /// Writes the parent view item's ID into the extended record's viewitemid column, tying the
        /// button row to its rmviewitem row.
        /// </summary>
        protected override void SetExtendedViewItemId(long viewItemId)
        {
            this.ExtendedViewItemDataObject.viewitemid = viewItemId;
        }
    }

    #endregion ViewItemButton
}
