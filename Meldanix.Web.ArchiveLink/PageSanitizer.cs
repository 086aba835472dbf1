/*
 * HTML-encodes the text of TextBox controls by walking the page's control tree recursively from
 * page.Controls. A control is matched by its exact runtime type name, so subclasses of TextBox
 * keep their text. Any object with a public Controls property is descended into, nested containers
 * included.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.Encodings.Web;

namespace Meldanix.Web.ArchiveLink
{
    internal static class PageSanitizer
    {
        private static readonly HtmlEncoder htmlEncoder = HtmlEncoder.Default;
        internal static void SanitizePageTextBoxes(Page page)
        {
            SanitizeControl(page.Controls);
        }

        private static void SanitizeControl(ControlCollection controls)
        {
            foreach (object ctrlObject in controls)
            {
                if (ctrlObject.GetType().ToString() == "System.Web.UI.WebControls.TextBox")
                {
                    ((TextBox)ctrlObject).Text = htmlEncoder.Encode(((TextBox)ctrlObject).Text);
                }
                if (ctrlObject.GetType().GetProperty("Controls") != null)
                {
                    SanitizeControl((ControlCollection)ctrlObject.GetType().GetProperty("Controls").GetValue(ctrlObject));
                }
            }
        }
    }
}
