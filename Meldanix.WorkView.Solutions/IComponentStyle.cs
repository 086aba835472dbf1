using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Permits interaction with data structures for retrieving Component
	/// inline styles to be applied to Work View UI elements.
	/// </summary>
	public interface IComponentStyle : IStyle, ICoreObjectIndexedById, IDataObjectContainer<rmcomponentstyles>
	{
		/// <summary>
		/// Identifies the component that this inline style belongs to.
		/// </summary>
		long ComponentID { get; }
	}
}
