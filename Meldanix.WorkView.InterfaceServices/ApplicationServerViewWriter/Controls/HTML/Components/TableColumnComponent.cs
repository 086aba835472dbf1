/*
 * Renders a table column as a void col element carrying the configured CSS class and styles.
 * TableCellComponent reads text-align, background-color and vertical-align from these styles and
 * copies them to the cells in the same position.
 */
using Meldanix.Common;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class TableColumnComponent : HTMLVoidElement
    {
        private ITableColumn _tableColumnComponent;

        public TableColumnComponent(ITableColumn tableColumnComponent)
            : base("col")
        {
            Guard.VerifyArgumentNotNull(tableColumnComponent, nameof(TableColumnComponent));
            _tableColumnComponent = tableColumnComponent;
        }

        public override void PreRender()
        {
            base.PreRender();
            Class.Add(_tableColumnComponent.CSSClass);
            Styles.AddRange(_tableColumnComponent.Styles);
        }
    }
}
