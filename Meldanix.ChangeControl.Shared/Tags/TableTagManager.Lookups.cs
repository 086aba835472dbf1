using System;
using System.Collections.Generic;

using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.Tags
{
	public static partial class TableTagManager
	{
		/// <summary>
		/// Registers the tags of the tables that change control moves. The registrations are not part
		/// of this code; until a part supplies them no table is registered, and
		/// <see cref="GetTableTags"/> gives every table empty tags.
		/// </summary>
		static partial void CreateRelationships ();

		/// <summary>
		/// Gets the table properties for the given table. Creates empty tags for tables that are not registered.
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public static TableTag GetTableTags (this string tableName)
		{
			TableTag tags;
			// Tables that are not registered get a fresh TableTag each call, so changes made to it
			// are not kept in the map.
			if (!_tableNameToRelationships.TryGetValue (tableName, out tags))
			{
				tags = new TableTag (tableName);
			}
			return tags;
		}

		/// <summary>
		/// Gets the properties for the given table.
		/// </summary>
		/// <param name="tableName">The name of the table.</param>
		/// <param name="tags">If successful, the properties; otherwise, empty</param>
		/// <returns>true, if the table properties have been successfully retrieved; otherwise, false.</returns>
		public static bool TryGetTagsForTable (string tableName, out TableTag tags)
		{
			bool success = false;
			// On failure the out value is left as the dictionary's default, which is null for
			// TableTag.
			if (_tableNameToRelationships.TryGetValue (tableName, out tags))
			{
				success = true;
			}
			return success;
		}
		/// <summary>
		/// Gets a list of tables that are part of the test system usage tables
		/// to be exported.
		/// </summary>
		/// <returns></returns>
		public static IList<TableTag> GetTestSystemTables ()
		{
			List<TableTag> head = new List<TableTag> ();

			foreach (var pair in _tableNameToRelationships)
			{
				// should import this table?
				if (pair.Value.CreateInTestSystem)
				{
					head.Add (pair.Value);
				}
			}

			// Sorting uses TableTag's own comparison, so the export order follows that ordering
			// and not the dictionary's enumeration order.
			head.Sort ();

			return head;
		}

		/// <summary>
		/// Gets the max num value for the table associated with this
		/// row, if applicable; otherwise, returns 0.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool TryGetMaxNumValue (IReadOnlyRow row, out long value)
		{
			// A value that cannot be parsed, and a stored value of zero, both leave value at 0 and
			// so report false.
			value = 0;

			DatabaseColumn maxNumKey;
			TableTag tags;
			if (TableTagManager.TryGetTagsForTable (row.TableName, out tags)
				&& tags.TryGetMaxNumKeyColumn (out maxNumKey)
				&& row.ContainsColumn (maxNumKey))
			{
				// The column value is parsed through ToString, so a null cell would throw here
				// before parsing.
				long.TryParse (row [maxNumKey].ToString (), out value);
			}

			return value != 0;
		}

		/// <summary>
		/// Gets the value of the max num for the given table row
		/// if this row has a max num otherwise, throws an argument exception
		/// </summary>
		public static long GetMaxNumValue (IReadOnlyRow row)
		{
			long value = 0;
			DatabaseColumn maxNumKey;
			TableTag tags;
			if (TableTagManager.TryGetTagsForTable (row.TableName, out tags)
				&& tags.TryGetMaxNumKeyColumn (out maxNumKey)
				&& row.ContainsColumn (maxNumKey))
			{
				// A value that cannot be parsed still returns 0 rather than throwing; only a
				// missing table tag, key column or row column throws.
				long.TryParse (row [maxNumKey].ToString (), out value);
			}
			else
			{
				throw new ArgumentException("The given table does not contain an ID column: " + 
					row.TableName);
			}

			return value;
		}
    }
}
