using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Legacy
{
	/// <summary>
	/// Represents the group by clause of a data request
	/// </summary>
	internal sealed class GroupByClause
	{
		/// <summary>
		/// Creates a new group by clause
		/// </summary>
		public GroupByClause()
		{
			// A HashSet drops duplicate names, but its enumeration order is not guaranteed to be
			// the order in which columns were added.
			_columns = new HashSet<string>();
		}

		/// <summary>
		/// Adds a column to the group-by clause.
		/// </summary>
		public void Add(string colname)
		{
			_columns.Add(colname);
		}

		/// <summary>
		/// Check if group-by clause is empty
		/// </summary>
		public bool IsEmpty
		{
			get { return _columns.Count == 0; }

		}

		/// <summary>
		/// Appends the clause to a query generation context
		/// </summary>
		internal void AppendClause(QueryGenerationContext co)
		{
			if (!IsEmpty)
			{
				// Writes nothing when there are no columns, so callers may append unconditionally.
				co.Builder.Append(" GROUP BY ");
				bool first = true;

				foreach (string col in _columns)
				{
					if (!first)
					{
						co.Builder.Append(", ");
					}
					else
					{
						first = false;
					}

					co.Builder.Append(col);
				}
			}
		}

		/// <summary>
		/// The columns in this clause.
		/// </summary>
		HashSet<string> _columns;

	}
}
