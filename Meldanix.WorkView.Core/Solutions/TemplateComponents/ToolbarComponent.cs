/*
 * Exposes a wrapped template component as a toolbar whose docking mode is fixed at Top, regardless
 * of the component's properties.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class ToolbarComponent : ComponentBase, IToolbar
    {
        public ToolbarComponent(IV3Component component, IWorkViewUtility workViewUtility)
			: base(component, workViewUtility)
        {
        }

        public ComponentDockingProperty DockingMode => ComponentDockingProperty.Top;
    }
}
