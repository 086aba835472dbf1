/*
 * Exposes a wrapped template component as a panel, adding nothing beyond what ComponentBase
 * provides.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class PanelComponent : ComponentBase, IPanel
    {
        public PanelComponent(IV3Component component, IWorkViewUtility workViewUtility)
            : base(component, workViewUtility)
        {

        }
    }
}
