/*
 * Exposes a wrapped template component as a table cell, with everything inherited from
 * ComponentBase.
 */
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class TableCellComponent : ComponentBase, ITableCell
    {
        public TableCellComponent(IV3Component component, IWorkViewUtility workViewUtility)
            : base(component, workViewUtility)
        {
        }
    }
}
