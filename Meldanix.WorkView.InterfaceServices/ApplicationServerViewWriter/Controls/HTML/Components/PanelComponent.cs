/*
 * Renders a panel component as a plain div with the fixed panel class plus the configured CSS
 * class and styles. It adds no children of its own.
 */
using Meldanix.Common;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class PanelComponent : HTMLElement
    {
        private IPanel _panelComponent;

        public PanelComponent(IPanel panelComponent)
            : base("div")
        {
            Guard.VerifyArgumentNotNull(panelComponent, nameof(PanelComponent));
            _panelComponent = panelComponent;
        }

        public override void PreRender()
        {
            base.PreRender();
            Class.Add("dranerel_wv_panel");
            Class.Add(_panelComponent.CSSClass);
            Styles.AddRange(_panelComponent.Styles);
        }
    }
}
