using System.Collections.Generic;

using Meldanix.Data.Legacy;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A list of <see cref="Index"/>es, found by ID.
	/// </summary>
	public class IndexList : DataObjectList<Index>
	{
		public IndexList() : base() { }

		public IndexList(IEnumerable<Index> indexes) : base(indexes) { }
	}
}
