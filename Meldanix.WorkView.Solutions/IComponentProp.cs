using Meldanix.WorkView.Internal;
using FenteLor;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Permits interaction of data structures for retrieving Component 
	/// properties to be used as API script.
	/// </summary>
	public interface IComponentProp : IDataObjectContainer<rmcomponentprop>, ICoreObjectIndexedById
	{
		/// <summary>
		/// Identifies the component that owns this property.
		/// </summary>
		long ComponentID { get; set; }

		/// <summary>
		/// Identifies the kind of property.
		/// </summary>
		ComponentProperty ComponentPropertyType { get; set; }

		/// <summary>
		/// Raw flag bits.
		/// </summary>
		long Flags { get; set; }

		/// <summary>
		/// The property's own ID, as used by DeleteProperty.
		/// </summary>
		long ID { get; set; }

		/// <summary>
		/// Operation identifier.
		/// </summary>
		long OperationID { get; set; }

		/// <summary>
		/// Property value as a string.
		/// </summary>
		string Value { get; set; }
	}
}
