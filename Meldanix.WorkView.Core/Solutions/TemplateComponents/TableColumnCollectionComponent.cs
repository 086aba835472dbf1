
/*
 * Wraps a table's column collection, adding nothing to ComponentBase and implementing no extra
 * interface.
 */
namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class TableColumnCollectionComponent : ComponentBase
    {
        public TableColumnCollectionComponent(IV3Component component, IWorkViewUtility workViewUtility)
			: base(component, workViewUtility)
        {
        }
    }
}
