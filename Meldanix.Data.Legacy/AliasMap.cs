/*
 * Keeps one alias per JoinTable for building a SELECT, using the table's CustomAlias when set and
 * otherwise a generated "tbl" name with a running number. AddTable records the alias after
 * VerifyTableAndAlias screens out repeats, GetAlias reads it back, and Merge copies in another
 * map's entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.Legacy
{
	/// <summary>
	/// A mapping of the JoinTables in a query to their aliases in a SELECT clause.
	/// </summary>
	internal class AliasMap
	{
		#region Constructors
		public AliasMap()
		{
		}
		#endregion

		#region Internal Methods

		internal void AddTable(Legacy.JoinTable table)
		{
			if (!VerifyTableAndAlias(table))
			{
				throw new ArgumentException("The table has already been assigned an alias.", "table");
			}

			//this is to ensure that we maintain support for table[alias]
			if (table.CustomAlias != null)
			{
				_tableMap.Add(table, table.CustomAlias);
			}
			else
			{
				// The counter starts at 1 and only rises, so generated aliases run tbl1, tbl2 and
				// so on within one map.
				_tableMap.Add(table, "tbl" + this._nextAliasSuffix++);
			}
		}

		internal bool ContainsTable(Legacy.JoinTable table)
		{
			return _tableMap.ContainsKey(table);
		}

		/// <summary>
		/// Returns false only for a table that is already mapped to an alias containing "tbl" or to
		/// its own CustomAlias; an unmapped table passes.
		/// </summary>
		internal bool VerifyTableAndAlias(Legacy.JoinTable table)
		{

			if (_tableMap.ContainsKey(table))
			{
				string key = _tableMap[table];


				if (key == null)
				{
					return true;
				}

				if (key.Contains("tbl"))
				{
					return false;
				}

				if (table.CustomAlias != null && table.CustomAlias.Equals(key))
				{
					return false;
				}
			}

			return true;
		}

		internal string GetAlias(Legacy.JoinTable table)
		{
			Guard.VerifyArgumentNotNull(table, "table");
			string val = null;

			if (!TryGetAlias(table, out val))
			{
				throw new ApplicationException(string.Format("The '{0}' table has not been assigned an alias", table.TableName));
			}

			return val;
		}

		#endregion

		#region Private Methods
		private bool TryGetAlias(Legacy.JoinTable table, out string alias)
		{
			Guard.VerifyArgumentNotNull(table, "table");

			// A CustomAlias wins even for a table that was never added, so GetAlias succeeds for
			// it without AddTable.
			if (table.CustomAlias != null)
			{
				alias = table.CustomAlias;
				return true;
			}

			if (_tableMap.TryGetValue(table, out alias))
			{
				return true;
			}

			return false;
		}

		#endregion Private Methods

		#region Internal Methods

		internal void Merge(AliasMap am)
		{
			// Entries already in this map are kept, and the other map's alias for the same table
			// is dropped.
			foreach (var kvp in am._tableMap)
			{
				//Don't overwrite a table in aliasing alias map
				if (!_tableMap.ContainsKey(kvp.Key))
				{
					_tableMap.Add(kvp.Key, kvp.Value);
				}
			}
		}


		#endregion

		#region Private Members

		private Dictionary<Legacy.JoinTable, string> _tableMap = new Dictionary<Legacy.JoinTable, string>();
		private int _nextAliasSuffix = 1;
		#endregion
	}
}
