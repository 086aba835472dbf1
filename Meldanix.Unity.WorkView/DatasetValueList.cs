using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a collection of <see cref="DatasetValue"/> objects indexed by <see cref="DatasetValue.Value "/>.
	/// </summary>
	public sealed class DatasetValueList : IndexedList<DatasetValue>
	{
		internal DatasetValueList() :
			base()
		{
		}

		/// <summary>
		/// Retrieves a <see cref="DatasetValue"/> with the given value in the list.
		/// </summary>
		/// <returns>The <see cref="DatasetValue"/> with the given value in the list.</returns>
		public DatasetValue Find(string value)
		{
			// Linear scan using ordinal, case-sensitive string equality. The first match wins, and
			// a null value matches an entry with a null Value.
			foreach( DatasetValue dv in this )
			{
				if( dv.Value == value )
				{
					return dv;
				}
			}

			return null;
		}
	}
}
