/*
 * Header label that, after the base session check, adds the field-label class with "ellipsis" and
 * any global label style as one class string, e.g. "dranerel_wv_field_label ellipsis".
 */
using Meldanix.Common;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels
{
    public class HtmlHeaderLabel : HtmlWorkViewLabelBase
    {
        public HtmlHeaderLabel(Meldanix.ISession session, string labeltext)
            : base(session, labeltext)
        {
        }

        public override void PreRender()
        {
            base.PreRender();
            this.Class.Add(GetAutoLabelStyle("ellipsis"));
        }
    }
}
