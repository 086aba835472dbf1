using System.Collections.Generic;

namespace Meldanix.FullText
{
	/// <summary>
	/// A list that a background worker fills: callers keep the token to find it again, and read
	/// the items once Complete is set.
	/// </summary>
	public class AsyncList<T>
	{
		/// <summary>
		/// How many items the worker expects to add.
		/// </summary>
		public long ExpectedItems { get; set; }

		/// <summary>
		/// The key the list is cached under.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// Set when the worker is done, whether or not every item was added.
		/// </summary>
		public bool Complete { get; set; }

		public List<T> Items { get; } = new List<T>();

		/// <summary>
		/// A snapshot of the list as it stands, so a caller can hand it on while the worker still
		/// adds items.
		/// </summary>
		public AsyncList<T> Copy()
		{
			var copy = new AsyncList<T> { ExpectedItems = ExpectedItems, Token = Token, Complete = Complete };
			copy.Items.AddRange(Items.ToArray());
			return copy;
		}
	}
}
