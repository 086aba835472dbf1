/*
 * Renders a manually placed screen button as an input element of type button, labelled with the
 * item's display name. Unless the button is in MoveWithSave mode, the action it triggers is
 * resolved and its id, name, type, command text and save requirement are written as data entries.
 * Styles are copied across, and width and height default to auto when missing.
 */
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    internal class HtmlViewItemButton : HtmlViewItem
    {
        public HtmlViewItemButton(IWorkViewScreenSettings settings, IViewItem viewitem) : base(settings, viewitem, "input")
        {
        }

        private IViewItemButton ViButton => ViewItem as IViewItemButton;

        public override void PreRender()
        {
            base.PreRender();

            _class.Add("dranerel_wv_manually_placed_button");
            _attributes.Add("type", "button");
            _attributes.Add("value", ViewItem.DisplayNameLocalized);
            _data.Add("mode", ((int) ViButton.Mode).ToString());
            _attributes.Add("tabIndex", (int) ViewItem.SequenceID);
            // MoveWithSave buttons write no action data. Other modes always write actionid, and
            // write the remaining action details only when the id resolves.
            if (ViButton.Mode != ButtonMode.MoveWithSave)
            {
                var action = ServiceProvider.GetRequiredService<IActionProvider>().FromID(Settings.Session.DataSourceName, ViButton.ActionID);
                _data.Add("actionid", ViButton.ActionID.ToString());

                if (action != null)
                {
                    _data.Add("actionname", action.Name.ToString());
                    
                    _data.Add("actiontype", ((int) action.Type).ToString());
                    _data.Add("actioncmdtext", action.CmdText.ToString());
                    // Written as lowercase "true" or "false", independent of the current culture.
                    _data.Add("actionrequiressave", FlagUtility.IsFlagSet(action.Flags, ActionFlags.SaveObject).ToString(CultureInfo.InvariantCulture).ToLower());
                }
            }

            var widthFound = false;
            var heightFound = false;

            // Every entry is copied as-is, including empty values. The loop only records whether a
            // width or height was present.
            foreach (var style in Styles)
            {
                if (style.Key.ToLowerInvariant() == "width")
                    widthFound = true;
                else if (style.Key.ToLowerInvariant() == "height")
                    heightFound = true;

                _styles.Add(style.Key, style.Value);
            }

            if (!widthFound)
                _styles.Add("width", "auto");

            if (!heightFound)
                _styles.Add("height", "auto");
        }
    }
}
