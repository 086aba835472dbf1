using System.Collections.ObjectModel;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a collection of markups.
	/// </summary>
	public class MarkupCollection : KeyedCollection<long, Markup>
	{
		/// <summary>
		/// Gets the ID of a markup, so that the collection class can index on it.
		/// </summary>
		/// <param name="item">The markup for which to get the ID.</param>
		/// <returns>The ID of the markup.</returns>
		protected override long GetKeyForItem(Markup item)
		{
			// Keys are markup IDs, so adding two markups with the same ID throws.
			return item.ID;
		}
	}
}
