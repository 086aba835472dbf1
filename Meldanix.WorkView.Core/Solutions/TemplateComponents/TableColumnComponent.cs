/*
 * Exposes a wrapped template component as a table column, with everything inherited from
 * ComponentBase.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class TableColumnComponent : ComponentBase, ITableColumn
    {
        public TableColumnComponent(IV3Component component, IWorkViewUtility workViewUtility)
			: base(component, workViewUtility)
        {
        }
    }
}
