using System.Collections.Generic;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons
{
    /// <summary>
    /// An html button representation of a toolbar button.
    /// </summary>
    public class HtmlToolbarButton : HtmlWorkViewButtonBase
    {
        #region Constructors

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="name">Name of the button.</param>
        /// <param name="label">Label for the button.</param>
        /// <param name="iconSrc">Source of the icon.</param>
        /// <param name="tooltip">Tooltip of the button.</param>
        /// <param name="disabled">Flag to indicate if this button should be disabled.</param>
        /// <param name="command">The command of the button.</param>
        /// <param name="shortcutKey">The hotkey to activate the button.</param>
        /// <param name="dropdownButtons">The collection of buttons for the dropdown.</param>
        public HtmlToolbarButton(
            string name,
            string label,
            string iconSrc,
            string tooltip,
            bool disabled,
            string command,
            string shortcutKey = null,
            List<HtmlToolbarButton> dropdownButtons = null)
        {
            Name = name;
            Label = label;
            IconSrc = iconSrc;
            Tooltip = tooltip;
            Disabled = disabled;
            Command = command;

            // Both branches assign the same value, so null stays null and any other string is
            // kept.
            if (shortcutKey != null)
            {
                ShortcutKey = shortcutKey;
            }
            else
            {
                ShortcutKey = null;
            }

            // Each instance gets a new GUID, so button IDs are different on every render and
            // cannot be used as stable keys.
            ID = System.Guid.NewGuid().ToString();

            // Always a new list, so DropdownButtons is never null and the caller's list is copied
            // rather than shared.
            DropdownButtons = new List<HtmlToolbarButton>();
            if (dropdownButtons != null)
            {
                DropdownButtons.AddRange(dropdownButtons);
            }
        }

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="name">Name of the button.</param>
        /// <param name="label">Label for the button.</param>
        /// <param name="iconSrc">Source of the icon.</param>
        /// <param name="tooltip">Tooltip of the button.</param>
        /// <param name="disabled">Flag to indicate if this button should be disabled.</param>
        /// <param name="command">The command of the button.</param>
        /// <param name="shortcutKey">The hotkey to activate the button.</param>
        /// <param name="dropdownButtons">The collection of buttons for the dropdown.</param>
        /// <param name="attributes">The collection of attributes to apply to the button.</param>
        public HtmlToolbarButton(
            string name,
            string label,
            string iconSrc,
            string tooltip,
            bool disabled,
            string command,
            string shortcutKey,
            List<HtmlToolbarButton> dropdownButtons,
            HTMLAttributeCollection attributes)
            :
        this(name, label, iconSrc, tooltip, disabled, command, shortcutKey, dropdownButtons)
        {
            // Extra attributes are added after the main constructor has run; any title among them
            // is added before the title written in PreRender.
            _attributes.AddRange(attributes);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Name of the button.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Label of the button.
        /// </summary>
        public string Label { get; private set; }

        /// <summary>
        /// Source of the icon for the button.
        /// </summary>
        public string IconSrc { get; private set; }

        /// <summary>
        /// Tooltip of the button.
        /// </summary>
        public string Tooltip { get; private set; }

        /// <summary>
        /// Flag to indicate if this button should be disabled.
        /// </summary>
        public bool Disabled { get; private set; }

        /// <summary>
        /// Command of the button.
        /// </summary>
        public string Command { get; private set; }

        /// <summary>
        /// List of buttons to include in the dropdown.
        /// </summary>
        public List<HtmlToolbarButton> DropdownButtons { get; private set; }

        /// <summary>
        /// The shortcut key for the button.
        /// </summary>
        public string ShortcutKey { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Renders the button component with CSS classes and styles.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();
            Class.Add("dranerel_iconButton");

            // The tooltip is HTML-encoded before it is written as the title attribute.
            _attributes.Add(
                "title",
                HttpUtility.HtmlAttributeEncode(Tooltip),
                false);

            if (Disabled)
            {
                Attributes.Add(
                    "disabled",
                    "disabled",
                    false);
            }

            // Only an empty string skips the icon; a null IconSrc is not equal to empty and still
            // produces an img element.
            if (IconSrc != string.Empty)
            {
                Children.Add(CreateIcon());
            }

            Children.Add(CreateLabel());

            if (DropdownButtons.Count > 0)
            {
                // An empty div is added as the last child when the button has dropdown entries.
                Children.Add(new HTMLElement("div"));
            }

            _data.Add(
                "command",
                Command);

            // The shortcutKey data attribute is written only when a key was given, while command
            // is always written, even when it is null.
            if (ShortcutKey != null)
            {
                _data.Add(
                    "shortcutKey",
                    ShortcutKey);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Creates the HTMLElement for the button icon.
        /// </summary>
        /// <returns>HTMLElement</returns>
        private HTMLElement CreateIcon()
        {
            HTMLElement iconElement = new HTMLElement("img");
            iconElement.Attributes.Add("src", IconSrc, false);
            // The empty alt text leaves the icon out of the accessible name, so the label carries
            // the button's meaning.
            iconElement.Attributes.Add("alt", string.Empty, false);

            return iconElement;
        }

        /// <summary>
        /// Creates the HTMLElement for the label of the button.
        /// </summary>
        /// <returns>HTMLElement</returns>
        private HTMLElement CreateLabel()
        {
            HTMLElement labelElement = new HTMLElement("label");
            labelElement.InnerText = Label;

            return labelElement;
        }

        #endregion Private Methods
    }
}
