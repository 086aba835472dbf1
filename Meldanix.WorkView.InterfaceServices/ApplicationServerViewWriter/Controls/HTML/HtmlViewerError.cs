/*
 * Renders an exception as an error div: a localized heading always, and, unless exception details
 * are filtered, a label with the message, a checkbox tied to that label, and a div with the stack
 * trace.
 */
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HtmlViewerError : HTMLElement
    {
        private Exception _exception;

        public HtmlViewerError(Exception ex) : base("div")
        {
            _exception = ex;
        }

        public override void PreRender()
        {
            // ID and class are set here rather than in the constructor, so they are applied when
            // the error is pre-rendered.
            ID = "wvpageerrormessage";

            _class.Add("dranerel_wv_viewer_failure_message");

            // Heading
            this._children.Add(new HTMLElement("h2")
            {
                InnerHTML = HttpUtility.HtmlEncode(Strings.GetString("STR_RC_WV_VIEWER_EXCEPTION_MESSAGE"))
            });

            if (!InformationDisclosureUtility.FilterExceptions)
            {
                HTMLInput showDetails = new HTMLInput
                {
                    ID = "hideshowcheckbox",
                    Type = HTMLEnumerations.InputType.Checkbox
                };

                // A request validation failure shows a localized message instead of the raw
                // exception text; either way the text is HTML-encoded.
                this._children.Add(new HTMLLabel
                {
                    For = showDetails,
                    InnerHTML = HttpUtility.HtmlEncode(_exception is HttpRequestValidationException
                        ? Strings.GetString("STR_RC_WV_INVALID_REQUEST")
                        : _exception.Message)
                });

                this._children.Add(showDetails);

                this._children.Add(new HTMLElement("div")
                {
                    InnerText = HttpUtility.HtmlEncode(_exception.StackTrace.ToString().Replace("\r\n", "<br>"))
                });
            }
            
            base.PreRender();
        } // PreRender


    }
}
