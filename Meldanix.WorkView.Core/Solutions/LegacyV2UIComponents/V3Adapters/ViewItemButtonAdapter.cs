/*
 * Presents a V3 button component through the legacy V2 button view item interface. Identity,
 * names, help text, tab order and styling are forwarded from the wrapped button. The button mode
 * is derived from the button's data source, and the legacy flags are always 0.
 */
using Meldanix.Common;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    public class ViewItemButtonAdapter : IViewItemButton, IV3AdaptedViewItem
    {
        private IButton _buttonComponent;
        /// <summary>
        /// The factory passes its templated component ID here, and the constructor guard requires
        /// it to be greater than zero.
        /// </summary>
        private long _viewID;

        public ViewItemButtonAdapter(IButton buttonComponent, long viewID)
        {
            Guard.VerifyArgumentNotNull(buttonComponent, "ButtonComponent");
            Guard.VerifyArgumentGreaterThanZero(viewID, "ViewID");

            _buttonComponent = buttonComponent;
            _viewID = viewID;
        }

        long ICoreObjectIndexedById.ID
        {
            get { return _buttonComponent.ComponentID; }
        }

        string IViewItem.ItemName
        {
            get { return _buttonComponent.Name; }
        }

        ItemType IViewItem.Type
        {
            get { return ItemType.Button; }
        }

        string IViewItem.DisplayName
        {
            get { return _buttonComponent.DisplayName; }
        }

        string IViewItem.DisplayNameLocalized
        {
            get { return _buttonComponent.DisplayNameLocalized; }
        }

        string IViewItem.HelpText
        {
            get { return _buttonComponent.HelpTextLocalized; }
        }

        long IViewItem.SequenceID
        {
            get { return _buttonComponent.TabIndex; }
        }

        long IViewItem.ViewID
        {
            get { return _viewID; }
        }

        ButtonMode IViewItemButton.Mode
        {
            get
            {
                // The mode is ExecuteDialog only when the button is bound to a context action set
                // with a positive ID, and any other binding, or ID 0, gives AlwaysSave.
                if (_buttonComponent.DataSourceType == ComponentDataSourceType.ContextActionSet && _buttonComponent.DataSourceID > 0)
                {
                    return ButtonMode.ExecuteDialog;
                }
                return ButtonMode.AlwaysSave;
            }
        }

        long IViewItemButton.ScriptID
        {
            get { return _buttonComponent.OnClickScriptID; }
        }

        /// <summary>
        /// Returns DataSourceID whatever the data source type, so a button bound to another kind of
        /// source still reports its ID here.
        /// </summary>
        long IViewItemButton.ActionID
        {
            get { return _buttonComponent.DataSourceID; }
        }

        /// <summary>
        /// No button setting maps to a legacy flag bit.
        /// </summary>
        public long Flags
        {
            get
            {
                return 0;
            }
        }

        public string AdditionalCssClasses
        {
            get { return _buttonComponent.CSSClass; }
        }

        public IReadOnlyDictionary<string, string> Styles
        {
            get { return _buttonComponent.Styles; }
        }


    }

}
