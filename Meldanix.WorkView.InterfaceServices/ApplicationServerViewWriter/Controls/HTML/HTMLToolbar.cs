/*
 * Models a toolbar rendered as a ul element, and builds the li wrappers that hold its buttons.
 * PreRender marks the list with toolbar classes, data values for orientation, icon size and label
 * display, and an automation attribute. The Create helpers return new elements without adding them
 * to the toolbar, so the caller places them; a button with dropdown buttons gets a nested ul
 * listing them.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLToolbar : HTMLElement
    {
        public IWorkViewControlSettings settings;

        public HTMLToolbar(IWorkViewControlSettings settings, string orientation, string iconSize, bool displayLabels)
            : base("ul")
        {
            this.settings = settings;
            // Each toolbar gets a fresh GUID string as its Name, so each instance has its own.
            Name = System.Guid.NewGuid().ToString();

            Orientation = orientation;
            IconSize = iconSize;
            DisplayLabels = displayLabels;
        }
        public string Name { get; private set; }
		public string Orientation { get; private set; }
		public string IconSize { get; private set; }
		public bool DisplayLabels { get; private set; }

		public override void PreRender()
		{
			base.PreRender();

			_class.Add("dranerel_workviewToolbar");
			_class.Add("dranerel_clearfix");

			_data.Add("orientation", Orientation);
			_data.Add("iconSize", IconSize);
			// The boolean becomes "true" or "false" in lower case for the data value.
			_data.Add("displayLabels", DisplayLabels.ToString().ToLower());
            _attributes.Add("dranerel-automation", "wv-object-ribbon");
        }

        /// <summary>
        /// Builds an li holding the collapse button and a ul of its dropdown buttons, each wrapped
        /// by CreateAlwaysCollapseButton.
        /// </summary>
        public HTMLElement CreateCollapseArea(HtmlToolbarButton collapseButton)
        {
            HTMLElement collapseArea = new HTMLElement("li");
            collapseArea.Children.Add(collapseButton);
            collapseArea.Class.Add("dranerel_wv_more_btn");

            HTMLElement dropDownList = new HTMLElement("ul");
            collapseArea.Children.Add(dropDownList);
            
            foreach (HtmlToolbarButton child in collapseButton.DropdownButtons)
            {
                dropDownList.Children.Add(CreateAlwaysCollapseButton(child));
            }

            return collapseArea;
        }

        /// <summary>
        /// Marks the wrapper with data AlwaysCollapse set to true and, if the button has its own
        /// dropdown buttons, appends a hidden ul of them.
        /// </summary>
        public HTMLElement CreateAlwaysCollapseButton(HtmlToolbarButton button)
        {
            HTMLElement alwaysCollapseButtonWrapper = new HTMLElement("li");
            alwaysCollapseButtonWrapper.Data.Add("AlwaysCollapse", "true");
            alwaysCollapseButtonWrapper.Children.Add(button);

            if (button.DropdownButtons.Count > 0)
            {
                alwaysCollapseButtonWrapper.Children.Add(CreateDropDownButtons(button));
            }

            return alwaysCollapseButtonWrapper;
        }

        public HTMLElement CreateToolbarButton(HtmlToolbarButton button, bool rightAlign)
        {
            HTMLElement toolbarButtonWrapper = new HTMLElement("li");
            toolbarButtonWrapper.Children.Add(button);

            if (rightAlign)
            {
                toolbarButtonWrapper.Class.Add("dranerel_floatRight");
            }

            //Add dropdown button if it has buttons
            if (button.DropdownButtons.Count > 0)
            {
                toolbarButtonWrapper.Children.Add(CreateDropDownButtons(button));
            }

            return toolbarButtonWrapper;
        }

        /// <summary>
        /// The ul starts with the hidden class and holds one li per child button; it does not
        /// recurse into the children's own dropdowns.
        /// </summary>
        public HTMLElement CreateDropDownButtons(HtmlToolbarButton parentButton)
        {
            HTMLElement dropDownMenus = new HTMLElement("ul");
            dropDownMenus.Class.Add("hidden");

            foreach (HtmlToolbarButton childButton in parentButton.DropdownButtons)
            {
                HTMLElement dropDownListItem = new HTMLElement("li");
                dropDownListItem.Children.Add(childButton);

                dropDownMenus.Children.Add(dropDownListItem);
            }

            return dropDownMenus;
        }
	}
}
