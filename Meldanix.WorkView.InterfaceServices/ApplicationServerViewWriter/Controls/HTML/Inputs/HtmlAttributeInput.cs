/*
 * Renders the input for one view item as an outer div. Inside it is an inner div that holds an
 * HTMLInput and any lookup buttons. The constructor creates the input with the given type and uses
 * the item's help text as its title. PreRender sets the width, builds the inner container, takes
 * the tab order from the item's sequence ID and adds the data markers. Buttons must be in
 * LookupButtons before PreRender to be rendered. PreRender appends a new inner container each time
 * it runs.
 */
using Meldanix.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Inputs
{
    public class HtmlAttributeInput : HtmlWorkViewInputBase
    {
        #region Constructor
        public HtmlAttributeInput(IViewItem viewitem, HTMLEnumerations.InputType inputtype, string inputheight)
        {
            LookupButtons = new List<HtmlAttributeLookupButton>();

            ViewItem = viewitem;

            this.Input = new HTMLInput()
            {
                Type = inputtype,
                Title = viewitem.HelpText
            };
        }
        #endregion

        #region Accessors
        /// <summary>
        /// These accessors hide the inherited members, but they return the inherited _class, _data,
        /// _styles and _attributes fields, with their setters narrowed to private or internal.
        /// </summary>
        public new HTMLClassCollection Class
        {
            get { return _class; }
            private set { this._class = value; }
        }

        public new HTMLDataAttributeCollection Data
        {
            get { return _data; }
            private set { this._data = value; }
        }

        public new HTMLStyleCollection Styles
        {
            get { return _styles; }
            private set { this._styles = value; }
        }

        public new HTMLAttributeCollection Attributes
        {
            get { return _attributes; }
            internal set { this._attributes = value; }
        }

        public IViewItem ViewItem { get; private set; }
        public HTMLInput Input { get; private set; }
        public List<HtmlAttributeLookupButton> LookupButtons { get; set; }
        #endregion

        #region PreRender
        public override void PreRender()
        {
            base.PreRender();

            // Checkboxes keep their natural width, and every other input type stretches to fill
            // its container.
            if (Input.Type != HTMLEnumerations.InputType.Checkbox)
            {
                this._styles.Add("width", "100%");
            }
            else
            {
                this._styles.Add("width", "auto");
            }

            HTMLElement innerInputContainerElement = new HTMLElement("div");
            innerInputContainerElement.Children.Add(Input);
            this._children.Add(innerInputContainerElement);

            // Checkboxes get no ui-state-default or rounded frame around them.
            if (this.Input.Type != HTMLEnumerations.InputType.Checkbox)
            {
                innerInputContainerElement.Class.Add("ui-state-default");
                innerInputContainerElement.Class.Add("ui-corner-all");
            }

            // The input's tab order follows the view item's sequence ID, converted with
            // Convert.ToInt32.
            this.Input.TabIndex = Convert.ToInt32(this.ViewItem.SequenceID);
            this.Input.Class.Add("ui-corner-all");
            this.Input.Data.Add("input", true.ToString());


            // The buttons sit in the inner container after the input. The outer div's "button"
            // data entry with value "lookup" is added only when there is at least one button.
            if (LookupButtons.Count() > 0)
            {
                foreach (HtmlAttributeLookupButton button in LookupButtons)
                {
                    innerInputContainerElement.Children.Add(button);
                }

                this._data.Add("button", "lookup");
            }
        }
        #endregion
    }
}
