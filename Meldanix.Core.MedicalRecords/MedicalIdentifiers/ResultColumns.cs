/*
 * Collects, per table type, the set of columns wanted in a query's results. Add builds each column
 * from the type's table definition and creates the set on first use, with DatabaseColumn.Comparer
 * deciding duplicates. The lookups then answer whether a table has any columns and return them. A
 * table never added yields an empty array rather than throwing.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    internal sealed class ResultColumns
    {
        private readonly Dictionary<Type, ISet<DatabaseColumn>> _resultColumns = new Dictionary<Type, ISet<DatabaseColumn>>();
        internal ResultColumns() { }

        internal void Add(Type table, string column)
        {
            DatabaseColumn dbcol = DatabaseColumn.Create(column, TableDefinitionManager.GetTableDefinition(table));
            ISet<DatabaseColumn> colList;
            if (!_resultColumns.TryGetValue(table, out colList))
            {
                colList = new HashSet<DatabaseColumn>(DatabaseColumn.Comparer);
                _resultColumns[table] = colList;
            }
            colList.Add(dbcol);
        }
        internal void Add<T>(string column) where T : DataObject
        {
            Add(typeof(T), column);
        }
        internal bool Any(string table)
        {
            // Matches on the type's simple Name, ignoring case and namespace, by scanning every
            // key.
            return _resultColumns.Keys.Any(key => key.Name.Equals(table, StringComparison.OrdinalIgnoreCase));
        }
        internal bool Any(Type table)
        {
            return _resultColumns.ContainsKey(table);
        }
        internal bool Any<T>() where T : DataObject
        {
            return Any(typeof(T));
        }
        internal IEnumerable<DatabaseColumn> GetColumns(Type table)
        {
            if (!Any(table))
            {
                return Array.Empty<DatabaseColumn>();
            }
            // Returns the stored set itself, so later Add calls for this table show up through it.
            return _resultColumns[table];
        }
        internal IEnumerable<DatabaseColumn> GetColumns<T>() where T : DataObject
        {
            return GetColumns(typeof(T));
        }
        /// <summary>
        /// The dictionary's live key view, in no guaranteed order.
        /// </summary>
        internal IEnumerable<Type> GetTables()
        {
            return _resultColumns.Keys;
        }
    }
}
