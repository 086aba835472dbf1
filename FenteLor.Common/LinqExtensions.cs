using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteLor.Common
{
	static class LinqExtensions
	{
		/// <summary>
		/// Returns a collection of items from the list starting after the specified index.
		/// </summary>
		/// <typeparam name="T">Type of list</typeparam>
		/// <param name="list">The list</param>
		/// <param name="index">The index to start from</param>
		public static IEnumerable<T> GetLastFromIndex<T>( this IEnumerable<T> list, int index )
		{
			// Index 2 skips three items, so for ten items it returns the last seven; an index at
			// or past the end gives an empty result. The source is enumerated by Count and again
			// by Skip.
			var skip = index + 1;
			return list.Skip( skip ).Take( list.Count() - ( skip ) );
		}
	}
}
