/*
 * Displays an error message on a page, either as a bordered box or as a plain label followed by an
 * optional bulleted list. The control starts hidden. Setters store the header and message,
 * HTML-encoding those that take raw text, and CreateChildControls builds the chosen layout from
 * them when rendering. Exceptions raised while building or rendering are passed to
 * ErrorViewerWriter and are not thrown on.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web
{
	/// <summary>
	/// This control displays an error box on pages
	/// </summary>
	[ToolboxData("<{0}:ErrorBoxCtrl runat=server></{0}:ErrorBoxCtrl>")]
    public class ErrorBoxCtrl : MeldanixWebControl
	{
		/// <summary>
		/// Hidden until a caller sets Visible to true.
		/// </summary>
		public ErrorBoxCtrl()
		{
            Visible = false;
        }
        #region Error strings
		/// <summary>
		/// The error message to display
		/// </summary>
		private string textErrorMessage="";
		/// <summary>
		/// Write-only; the raw value is HTML-encoded before it is stored, and it always replaces
		/// any earlier message.
		/// </summary>
		public string TextErrorMessage
		{
		    set { textErrorMessage = HttpUtility.HtmlEncode(value); }
		}
		/// <summary>
		/// Takes text that is already encoded and stores it as given, but only while no message is
		/// set, so an earlier message is kept.
		/// </summary>
		public string TextErrorMessageEncoded
		{
			set
			{
				if (String.IsNullOrEmpty(textErrorMessage))
				{
					textErrorMessage = value;
				}
			}
		}
		/// <summary>
		/// The error header to display
		/// Note: the error text gets appended to the errror header when displaying.
		/// </summary>
		private string textErrorHeader="";
		public string TextErrorHeader
		{
			set { textErrorHeader = HttpUtility.HtmlEncode(value); }
		}
        #endregion
        #region Display Types
        public enum ErrorDisplayType : int
        {
            regular = 0,
            box = 1
        }

        private ErrorDisplayType displayType = ErrorDisplayType.box;
        public ErrorDisplayType DisplayType
        {
            // Only regular is accepted and assigning box is ignored, so once the control is
            // switched to regular it cannot go back to box.
            set
            {
                if (value == ErrorDisplayType.regular)
                {
                    displayType = value;
                }
            }
        }
        /// <summary>
        /// Added below the label in regular mode only; box mode does not show it.
        /// </summary>
        public BulletedList list { get; set; }
        #endregion

        #region Javascript Registration
        /// <summary>
        /// Overridden empty so that this control registers no common client scripts.
        /// </summary>
        protected override void RegisterWebClientCommonScripts()
        {

        }

        #endregion
 
		#region Rendering
        /// <summary>
        /// A failure is logged and swallowed so the rest of the page still renders; any output
        /// already written stays in place.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            try
            {
                EnsureChildControls();
                base.Render(output);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
            }
        }


        protected override void CreateChildControls()
        {
            try
            {
                // Box mode shows only the message; the header and the list are not used.
                if (displayType == ErrorDisplayType.box)
                {
                    CreateBox();
                }
                else
                {
                    Label lblError = new Label();
                    // The header and message are joined with a space, so header "Save failed" and
                    // message "Disk full" give "Save failed Disk full".
                    if (textErrorHeader != "")
                    {
                        lblError.Text = textErrorHeader + " " + textErrorMessage;
                    }
                    else
                    {
                        lblError.Text = textErrorMessage;
                    }

                    Controls.Add(lblError);
                    if (list != null)
                    {
                        Controls.Add(list);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
            }
        }
        /// <summary>
        /// Builds a full-width borderless table whose single cell holds a 75%-wide inner table with
        /// a 1px border, a 15px spacer row and then the message row.
        /// </summary>
        private void CreateBox()
        {
            Panel panelErrorBox = new Panel();
            Table tblErrorBox = new Table();
            tblErrorBox.Width = Unit.Percentage(100);
            tblErrorBox.BorderWidth = Unit.Pixel(0);

            TableRow row = new TableRow();
            TableCell cell = new TableCell();

            Table tblError = new Table();
            tblError.Width = Unit.Percentage(75);
            tblError.CellPadding = 0;
            tblError.CellSpacing = 0;
            tblError.BorderWidth = Unit.Pixel(1);
            tblError.ID = "tblError";
            tblError.Style.Add("align", "center");

            TableRow rowSpace = new TableRow();
            TableCell cellSpace = new TableCell();
            cellSpace.Width = Unit.Percentage(100);
            cellSpace.Height = Unit.Pixel(15);
            rowSpace.Controls.Add(cellSpace);
            cellSpace.Dispose();
            tblError.Controls.Add(rowSpace);
            rowSpace.Dispose();

            TableRow rowErrorMessage = new TableRow();
            TableCell cellErrorMessage = new TableCell();
            cellErrorMessage.Width = Unit.Percentage(100);
            // The message is placed in the cell without further encoding, since the setters have
            // already decided its encoding.
            cellErrorMessage.Text = textErrorMessage;
            rowErrorMessage.Controls.Add(cellErrorMessage);
            cellErrorMessage.Dispose();
            tblError.Controls.Add(rowErrorMessage);
            rowErrorMessage.Dispose();

            cell.Controls.Add(tblError);
            tblError.Dispose();
            row.Controls.Add(cell);
            cell.Dispose();
            tblErrorBox.Controls.Add(row);
            panelErrorBox.Controls.Add(tblErrorBox);
            tblErrorBox.Dispose();
            Controls.Add(panelErrorBox);
            panelErrorBox.Dispose();
        }
        #endregion
    }
}
