/*
 * Creates an empty colgroup element, the container that TableCellComponent searches for when
 * copying column styles to cells.
 */
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class TableColumnCollectionComponent : HTMLElement
    {
        public TableColumnCollectionComponent(IComponent component)
            : base("colgroup")
        {
        }
    }
}
