/*
 * Renders a text label as a span from precomputed LabelSettings, taking the global auto-label
 * class from those settings in the constructor instead of looking it up. PreRender sets the
 * display name as inner HTML and the help text as title, and adds the configured class, auto-label
 * class and styles.
 */
using Meldanix.Common;
using Meldanix.WorkView.Solutions;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class LabelComponent : HTMLElement
    {
        private ComponentHtmlElementFactory.LabelSettings _labelSettings;
        private string _globalAutoLabelStyle;

        public LabelComponent(ComponentHtmlElementFactory.LabelSettings labelSettings)
            : base("span")
        {
            Guard.VerifyArgumentNotNull(labelSettings, nameof(labelSettings));
            _labelSettings = labelSettings;
            _globalAutoLabelStyle = labelSettings.GlobalAutoLabelStyle;
        }

        public override void PreRender()
        {
            base.PreRender();
            InnerHTML = _labelSettings.DisplayNameLocalized;
            Title = _labelSettings.HelpTextLocalized;
            Class.Add(_labelSettings.CSSClass);
            Class.Add(_globalAutoLabelStyle);
            Styles.AddRange(_labelSettings.Styles);
        }
    }
}
