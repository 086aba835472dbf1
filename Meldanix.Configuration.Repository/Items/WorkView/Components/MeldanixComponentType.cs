using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// The WorkView component types of the layout components (panel, table, row and cell), by the
    /// names the panel, row and row collection components give them; the same types the cell and
    /// column components name directly.
    /// </summary>
    public static class MeldanixComponentType
    {
        public const ComponentType Panel = ComponentType.Panel;
        public const ComponentType StandardTable = ComponentType.Table;
        public const ComponentType Row = ComponentType.TableRow;
        public const ComponentType Cell = ComponentType.TableCell;
    }
}
