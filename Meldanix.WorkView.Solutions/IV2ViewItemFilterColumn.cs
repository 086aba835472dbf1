using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// DataObject for interacting with Work View view item filter columns in Application studio
	/// without directly using Schema; the view item filter column members come from IViewItemFilterColumn.
	/// </summary>

	public interface IV2ViewItemFilterColumn : ICoreObjectIndexedById, IViewItemFilterColumn, IDataObjectContainer<rmviewitemedfltcol>
	{
	}
}
