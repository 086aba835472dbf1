/*
 * Renders a view item as a full-width textarea wrapped in a styled container, with any lookup
 * buttons placed after it. The constructor stores the item and creates the textarea, using the
 * item's help text as its title. Callers can add buttons to LookupButtons before PreRender, which
 * then builds the children, sets the tab order and adds the data flags.
 */
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Inputs
{
    /// <summary>
    /// Textarea counterpart of HtmlAttributeInput; it always fills the full width.
    /// </summary>
    public class HtmlAttributeMultilineInput : HtmlWorkViewInputBase
    {
        #region Constructor
        public HtmlAttributeMultilineInput(Meldanix.WorkView.IViewItem viewitem, string inputheight)
        {
            // Starts as an empty list, so PreRender can count it without a null check unless a
            // caller replaces it.
            LookupButtons = new List<HtmlAttributeLookupButton>();

            ViewItem = viewitem;

            // Reads viewitem.HelpText, so a null view item throws here.
            this.Input = new HTMLTextarea()
            {
                Title = viewitem.HelpText
            };
        }
        #endregion

        #region Accessors
        public Meldanix.WorkView.IViewItem ViewItem { get; private set; }
        public HTMLTextarea Input { get; private set; }
        public List<HtmlAttributeLookupButton> LookupButtons { get; set; }
        #endregion

        #region PreRender
        public override void PreRender()
        {
            base.PreRender();

            this._styles.Add("width", "100%");
            // The stored value is "True", from bool.ToString.
            this._data.Add("inputwrapper", true.ToString());

            HTMLElement innerInputContainerElement = new HTMLElement("div");
            innerInputContainerElement.Class.Add("ui-state-default");
            innerInputContainerElement.Class.Add("ui-corner-all");
            innerInputContainerElement.Children.Add(Input);
            this._children.Add(innerInputContainerElement);

            // Tab order follows the view item's sequence.
            this.Input.TabIndex = Convert.ToInt32(this.ViewItem.SequenceID);
            this.Input.Class.Add("ui-corner-all");
            this.Input.Data.Add("input", true.ToString());

            if (LookupButtons.Count() > 0)
            {
                foreach (HtmlAttributeLookupButton button in LookupButtons)
                {
                    // Unlike the single-line input, these buttons are added beside the inner
                    // container, not inside it.
                    this._children.Add(button);
                }

                // Added only when at least one button exists, so script can tell that lookups are
                // present.
                this._data.Add("button", "lookup");
            }
        }
        #endregion
    }
}
