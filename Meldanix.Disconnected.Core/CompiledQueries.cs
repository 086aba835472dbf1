/*
 * Compiles, once per process, a LINQ to SQL query that fetches keyword set data rows for a field
 * application ID.
 */
using System.Linq;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core
{
	internal static class CompiledQueries
	{
		/// <summary>
		/// Each call runs the query against the given context and yields only rows whose FieldAppID
		/// equals the ID, or nothing if none match.
		/// </summary>
		public static readonly System.Func<OnBaseDataContext, long, System.Collections.Generic.IEnumerable<FieldApplicationKeywordSetData>>
			FindKeysetData = System.Data.Linq.CompiledQuery.Compile<OnBaseDataContext, long, System.Collections.Generic.IEnumerable<FieldApplicationKeywordSetData>>( (context, fieldApplicationID) => context.FieldApplicationKeywordSetData.Where( ksd => ksd.FieldAppID == fieldApplicationID ) );
	}
}
