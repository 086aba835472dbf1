using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// DataObject for interacting with Work View view item filter columns in Application studio
	/// without directly using Schema.
	/// </summary>

	public interface IV2ViewItemFilterColumn : ICoreObjectIndexedById, IDataObjectContainer<rmviewitemedfltcol>
	{
	}
}
