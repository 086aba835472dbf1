using System.Collections.Generic;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A container for the index along with the unique identifiers residing in that index for a search job.
	/// </summary>
	public class IndexConstraint
	{
		#region Fields

		/// <summary>
		/// Read-only reference; callers add IDs through the returned list instead of replacing it.
		/// </summary>
		private List<long> _fullTextUIDs = new List<long>();

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets or sets the index that is in this Constrained list.
		/// </summary>
		public Index Index;

		/// <summary>
		/// Gets the constraining unique identifiers to search against.
		/// </summary>
		public List<long> UniqueIdentifiers
		{
			get { return _fullTextUIDs; }
		}

		#endregion Properties
	}
}
