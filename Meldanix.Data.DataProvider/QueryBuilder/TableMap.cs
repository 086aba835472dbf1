/*
 * Registers the aliased tables of one query and resolves each column to the table it belongs to,
 * returning a copy qualified with that table's alias. Add generates a "tbl" alias when none is
 * given, checks the length of a supplied alias, requires every table to share one schema and
 * rejects a repeated alias. Lookups first try to match on table definition and alias. If that
 * fails, they fall back to searching by column name and log the fallback. For an inline view, the
 * column is copied as a reference into the view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Data.Query.Functions;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal abstract class TableMap
    {
        /// <summary>
        /// Set by the first table added; every later table's schema name is compared to it
        /// ordinally and case-sensitively.
        /// </summary>
        private string m_schema;
        private Logger _logger;

        protected TableMap(Logger logger)
        {
            MappedAliases = new Dictionary<string, AliasedTable>();
            _logger = logger;
        }

        protected Dictionary<string, AliasedTable> MappedAliases { get; set; }

        internal virtual int NextTableAliasSuffix { get; private protected set; }

        internal DatabaseColumn GetAliasedDatabaseColumn(DatabaseColumn column)
        {
            // The match on definition is preferred; the search by name runs only when it finds
            // nothing, and the method throws when neither finds a table.
            var table = GetTableBasedOnTableDefinition(column);
            if (table == null)
            {
                table = GetTableBasedOnColumnName(column);
                if (table == null)
                {
                    throw new ArgumentException(getColumnDoesNotExistInTableMapMessage(column));
                }
            }

            return assignTableAlias(table, column);
        }

        internal DatabaseColumn GetAliasedProjectedColumn(DatabaseColumn projectedColumn)
        {
            return assignTableAlias(getTableFromTableMap(projectedColumn), projectedColumn);
        }

        internal DatabaseColumn GetAliasedProjectedDuplicateColumn(DatabaseColumn projectedColumn)
        {
            var table = getTableFromTableMap(projectedColumn);
            // Without an explicit alias, one is built from the table alias and the header: "tbl1"
            // and "Name" give "TBL1_NAME".
            var alias = projectedColumn.Alias != null ? projectedColumn.Alias : (table.Alias + "_" + projectedColumn.Header).ToUpperInvariant();

            if (table.IsInlineView)
            {
                return projectedColumn.CopyAsReferenceToInlineViewColumn(table.TableDefinition, alias);
            }
            else
            {
                var returnColumn = DatabaseColumn.Create(table.Alias, projectedColumn, alias);
                returnColumn.UseDefaultTableAlias = table.UseDefaultAlias;
                return returnColumn;
            }
        }

        private AliasedTable getTableFromTableMap(DatabaseColumn projectedColumn)
        {
            var aliasedTable = GetTableFromTableMapForProjected(projectedColumn);
            if (aliasedTable == null)
            {
                throw new ArgumentException(getColumnDoesNotExistInTableMapMessage(projectedColumn));
            }
            return aliasedTable;
        }

        internal void Add(AliasedTable table)
        {
            Guard.VerifyArgumentNotNull(table, nameof(table));

            // Only aliases supplied by the caller are length-checked; generated ones are not.
            if (string.IsNullOrEmpty(table.Alias))
            {
                generateTableAlias(table);
            }
            else
            {
                validateAliasLength(table.Alias);
            }

            if (m_schema == null)
            {
                m_schema = table.TableDefinition.SchemaName;
            }
            else if (!m_schema.Equals(table.TableDefinition.SchemaName))
            {
                throw new InvalidOperationException("Cannot access tables across multiple database schemas. [" +
                                                    m_schema + ", " + table.TableDefinition.SchemaName + "]");
            }

            addTable(table);
        }

        private static void validateAliasLength(string alias)
        {
            if (alias.Length > 30)
                throw new QueryBuildingException("Table alias name length may not exceed 30 characters.");
        }

        internal bool Contains(string alias)
        {
            // The dictionary uses the default comparer, so this lookup is case-sensitive.
            return MappedAliases.ContainsKey(alias);
        }

        internal virtual AliasedTable GetTableBasedOnColumnName(DatabaseColumn column)
        {
            // A table matches when the column has no table alias or the aliases agree ignoring
            // case, and the table definition lists a column of the same name, also ignoring case.
            var tables = MappedAliases.Values.Where(t => ((string.IsNullOrEmpty(column.TableAlias) ||
                t.Alias.Equals(column.TableAlias, StringComparison.OrdinalIgnoreCase)) &&
                t.TableDefinition.Columns.Any(c => string.Equals(c.ColumnName, column.Name, StringComparison.OrdinalIgnoreCase))));

            // The query is deferred, so Count and Single each enumerate the tables again.
            int matchedCount = tables.Count();
            if (matchedCount > 1)
            {
                throw new ArgumentException("Ambiguous column reference for '" + column.Name + "' in tables " + string.Join(", ",
                    tables.Select(s => s.TableDefinition.TableName)));
            }
            else if (matchedCount == 1)
            {
                // A single match is accepted but logged at debug level, because the column's own
                // table reference did not resolve.
                _logger.LogDebug(getColumnDoesNotExistInTableMapMessage(column) + " In the future this will throw an exception, " +
                    "these columns should be fixed to reference the proper table");

                return tables.Single();
            }
            return null;
        }

        internal virtual AliasedTable GetTableBasedOnTableDefinition(DatabaseColumn column)
        {
            // A table matches when its definition equals the column's, or, for an SQLFunction, the
            // table names agree, and the alias also fits. The alias fits if the table uses a
            // default alias and the column has none, or if the aliases match exactly,
            // case-sensitively. Separately, an inline view whose alias equals the column's,
            // ignoring case, also matches. The first hit in dictionary order wins.
            return MappedAliases.Values.FirstOrDefault(t => (((t.TableDefinition.Equals(column.TableDefinition)
                || (column is SQLFunction && string.Equals(t.TableDefinition.TableName, column.TableDefinition.TableName)))
                && ((t.UseDefaultAlias && column.TableAlias == null)
                || t.Alias.Equals(column.TableAlias))) ||
                (string.Equals(t.Alias, column.TableAlias, StringComparison.OrdinalIgnoreCase) && t.IsInlineView)));
        }

        internal virtual AliasedTable GetTableFromTableMapForProjected(DatabaseColumn projectedColumn)
        {
            return GetTableBasedOnTableDefinition(projectedColumn);
        }

        private static DatabaseColumn assignTableAlias(AliasedTable table, DatabaseColumn column)
        {
            // An inline view column keeps its own alias and points at the view's definition; any
            // other column is rebuilt under the table alias and records whether that alias was
            // generated.
            if (table.IsInlineView)
            {
                return column.CopyAsReferenceToInlineViewColumn(table.TableDefinition, column.Alias);
            }
            else
            {
                var returnColumn = DatabaseColumn.Create(table.Alias, column);
                returnColumn.UseDefaultTableAlias = table.UseDefaultAlias;
                return returnColumn;
            }
        }

        private void generateTableAlias(AliasedTable aliasedTable)
        {
            // The counter starts at zero and is pre-incremented, so the first generated alias is
            // "tbl1" and the next "tbl2".
            aliasedTable.Alias = "tbl" + ++NextTableAliasSuffix;
            aliasedTable.UseDefaultAlias = true;
        }

        private static string getColumnDoesNotExistInTableMapMessage(DatabaseColumn column)
        {
            // Shows the table name followed by the column's table alias in parentheses, e.g.
            // "Orders (tbl1)".
            return string.Format(CultureInfo.InvariantCulture,
                    "Column name '{0}' in [{1}] does not exist in any of the query tables",
                    column.Name,
                    column.TableDefinition.TableName + " " + "(" + column.TableAlias + ")");
        }

        private void addTable(AliasedTable table)
        {
            // A second table under an existing alias is rejected, and the first one stays mapped.
            if (Contains(table.Alias))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Table alias {0} was previously assigned", table.Alias));
            }

            MappedAliases.Add(table.Alias, table);
        }
    }
}
