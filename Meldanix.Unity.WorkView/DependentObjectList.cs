using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a collection of <see cref="DependentObject"/> objects indexed by ID.
	/// </summary>
	public sealed class DependentObjectList : SearchableIndexedList<DependentObject>
	{
		/// <summary>
		/// Searchable by ID, following DependentObject's IIndexedByID.
		/// </summary>
		internal DependentObjectList()
			: base()
		{
		}
	}
}
