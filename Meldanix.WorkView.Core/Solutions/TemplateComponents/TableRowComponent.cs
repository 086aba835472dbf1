/*
 * Exposes a wrapped template component as a table row, with everything inherited from
 * ComponentBase.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class TableRowComponent : ComponentBase, ITableRow
    {
        public TableRowComponent(IV3Component component, IWorkViewUtility workViewUtility)
			: base(component, workViewUtility)
        {
        }
    }
}
