/*
 * Exposes a wrapped template component as a snippet whose content resource is named by the
 * component's ResourceID property, read on each access.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class SnippetComponent : ComponentBase, ISnippet, IResourceContainer
    {
        public SnippetComponent(IV3Component component, IWorkViewUtility workViewUtility)
			: base(component, workViewUtility)
        {
        }

        long IResourceContainer.ResourceID => _component.GetPropertyValueAsLong(ComponentProperty.ResourceID);
    }
}
