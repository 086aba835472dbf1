/*
 * Exposes a wrapped template component as a table. Its behaviors flag set is read from the
 * Behaviors property as a long and cast directly.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class TableComponent : ComponentBase, ITable
    {
        public TableComponent(IV3Component component, IWorkViewUtility workViewUtility)
			: base(component, workViewUtility)
        {
        }

        ComponentTableBehaviors ITable.Behaviors => (ComponentTableBehaviors)_component.GetPropertyValueAsLong(ComponentProperty.Behaviors);
    }
}
