/*
 * Reads rows of a named table through a dynamic query run on a DatabaseContext, and wraps each
 * result as a DatabaseRow tagged with that table name. It can return either every row or only the
 * rows where one column equals a given value. The extension methods work on any
 * IEnvironmentValueReader and expect at most one matching row: they return false when none is
 * found and throw when there are several. The long overload turns the number into text and reuses
 * the string lookup, so all filtered reads go through one query path.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue {
    public class DatabaseValueReader : IEnvironmentValueReader {
        private readonly DatabaseContext _dbContext;
        public DatabaseValueReader(DatabaseContext dbContext) {
            this._dbContext = dbContext;
        }

        /// <summary>
        /// Builds a select over the table's data object with no filter and runs it. It then pulls
        /// that data object back out of each result row and copies its column values. The list is
        /// filled before returning, so callers get rows that are already read rather than a
        /// deferred query.
        /// </summary>
        public IEnumerable<DatabaseRow> GetRowsFromTable(string tableName) {
            var dataObject = TableDefinitionManager.CreateDataObject(tableName);
            var baseQuery = new DynamicQuery();
            baseQuery.Add(Select.From(dataObject).End);
            var compiledQuery = baseQuery.Compile();

            var results = this._dbContext.Execute(compiledQuery);

            var databaseRows = new List<DatabaseRow>();
            foreach(var row in results) {
                var idGest = row.GetDataObject(dataObject);
                databaseRows.Add(new DatabaseRow(tableName, idGest.ColumnValues));
            }
            return databaseRows;
        }

        public IEnumerable<DatabaseRow> GetRowsFromTable(string tableName, DatabaseColumn columnName, string value) {
            var dataObject = TableDefinitionManager.CreateDataObject(tableName);
            var baseQuery = new DynamicQuery();
            baseQuery.Add(Select.From(dataObject).End);
            // The clause names only the column; the comparison value is not put into it but is
            // handed to Execute together with the compiled query below.
            var whereClause = Where.Column(columnName).Equals.Value.End;
            baseQuery.Add(whereClause);
            var compiledQuery = baseQuery.Compile();

            var results = this._dbContext.Execute(compiledQuery, value);

            var databaseRows = new List<DatabaseRow>();
            foreach(var row in results) {
                var idGest = row.GetDataObject(dataObject);
                databaseRows.Add(new DatabaseRow(tableName, idGest.ColumnValues));
            }
            return databaseRows;
        }

        public IEnumerable<DatabaseRow> GetRowsFromTable(string tableName, DatabaseColumn columnName, long value) {
            // For example, 42 becomes "42" and goes through the string overload, so numeric and
            // text lookups run the same query.
            return this.GetRowsFromTable(tableName, columnName, value.ToString());
        }
    }

    public static class ReaderExtensions {
        public static bool TryGetSingleRow(this IEnvironmentValueReader valueReader, string tableName, out DatabaseRow singleRow) {
            // ToList fixes the rows once, so the Count and Single calls in CheckSingleRow all work
            // on the same list.
            var rows = valueReader.GetRowsFromTable(tableName).ToList();
            singleRow = CheckSingleRow(rows);
            return singleRow != null;
        }

        public static bool TryGetSingleRow(this IEnvironmentValueReader valueReader, string tableName, DatabaseColumn columnName, string value, out DatabaseRow singleRow) {
            var rows = valueReader.GetRowsFromTable(tableName, columnName, value).ToList();
            singleRow = CheckSingleRow(rows);
            return singleRow != null;
        }

        /// <summary>
        /// Gets a single row from a table, matching a key column and value
        /// </summary>
        /// <param name="valueReader">The value reader to use</param>
        /// <param name="tableName">The DB table to retrieve data from</param>
        /// <param name="columnName">The key column to retrieve data based on</param>
        /// <param name="value">The value for the lookup column</param>
        public static bool TryGetSingleRow(this IEnvironmentValueReader valueReader, string tableName, DatabaseColumn columnName, long value, out DatabaseRow singleRow) {
            var rows = valueReader.GetRowsFromTable(tableName, columnName, value).ToList();
            singleRow = CheckSingleRow(rows);
            return singleRow != null;
        }

        /// <summary>
        /// More than one row throws InvalidOperationException and exactly one row is returned. An
        /// empty list gives null, which the TryGetSingleRow methods turn into false.
        /// </summary>
        private static DatabaseRow CheckSingleRow(IEnumerable<DatabaseRow> rows) {
            if(rows.Count() > 1) {
                throw new System.InvalidOperationException("Expected a single source value; found multiple");
            }
            return rows.Count() == 1 ? rows.Single() : null;
        }
    }
}
