/*
 * Label for a single radio button value; it adds nothing to the base label, which stores the
 * session and sets the text.
 */
using Meldanix.Common;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels
{
    public class HtmlAttributeRadioButtonValueLabel : HtmlWorkViewLabelBase
    {
        public HtmlAttributeRadioButtonValueLabel(Meldanix.Core.Session session, string labeltext)
            : base(session, labeltext)
        {
        }
    }
}
