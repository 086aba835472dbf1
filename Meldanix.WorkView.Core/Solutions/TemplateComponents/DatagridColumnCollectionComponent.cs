/*
 * Gives datagrid column collections only the shared ComponentBase behaviour.
 */
namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
	internal class DatagridColumnCollectionComponent : ComponentBase
	{
		public DatagridColumnCollectionComponent(IV3Component component, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
		{
		}
	}
}
