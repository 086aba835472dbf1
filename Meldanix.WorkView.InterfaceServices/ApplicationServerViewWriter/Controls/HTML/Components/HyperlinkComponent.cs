/*
 * Renders a configured hyperlink as an anchor that always targets a new browsing context, filling
 * attributes, data entries, text and classes from the hyperlink settings during PreRender.
 */
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Solutions;
using System;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class HyperlinkComponent : HTMLElement
    {
        private IWorkViewScreenSettings _settings;
        private IHyperlink _hyperlinkComponent;

        public HyperlinkComponent(IWorkViewScreenSettings settings, IHyperlink hyperlinkComponent)
            : base("a")
        {
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            Guard.VerifyArgumentNotNull(hyperlinkComponent, nameof(hyperlinkComponent));
            _settings = settings;
            _hyperlinkComponent = hyperlinkComponent;
        }

        public override void PreRender()
        {
            base.PreRender();

            // Always add this attribute
            this.Attributes.Add("target", "_blank");
            // The rel value is produced by the hyperlink settings object, so its content is
            // decided there and not here.
            this.Attributes.Add("rel", _hyperlinkComponent.GetRelValue());

            // Convert.ToInt32 turns the configured tab index into the integer the TabIndex
            // property expects.
            TabIndex = Convert.ToInt32(_hyperlinkComponent.TabIndex);
            // The help text becomes the title and is attribute-encoded first, so quotes and
            // ampersands in it cannot break out of the attribute.
            Title = HttpUtility.HtmlAttributeEncode(_hyperlinkComponent.HelpTextLocalized);
            Data.Add("componentid", _hyperlinkComponent.ComponentID.ToString());
            Data.Add("componentuuid", _hyperlinkComponent.ComponentUUID.ToString());
            InnerText = _hyperlinkComponent.DisplayNameLocalized;

            Class.Add("dranerel_wv_hyperlink");
            Class.Add(_hyperlinkComponent.CSSClass);

            Styles.AddRange(_hyperlinkComponent.Styles);
        }
    }
}
