using Meldanix.WorkView.Internal;
using FenteLor;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// DataObject for interacting with Work View view item filter actions in Application Studio
	/// without directly using Schema.
	/// </summary>
	public interface IV2ViewItemFilterAction : ICoreObjectIndexedById, IDataObjectContainer<rmviewitemfilteraction>
	{
	}
}
