
/*
 * Wraps a table's row collection, adding nothing to ComponentBase and implementing no extra
 * interface.
 */
namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class TableRowCollectionComponent : ComponentBase
    {
        public TableRowCollectionComponent(IV3Component component, IWorkViewUtility workViewUtility)
			: base(component, workViewUtility)
        {
        }
    }
}
