/*
 * Supplies the FROM clause source for a plain table. It registers the table under its alias in a
 * TableMap and attaches the SQL function columns that belong to that table.
 */
using System.Linq;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class FromTableStrategy : IFromClauseStrategy
    {
        private DataObject _table;
        private string _alias;

        internal FromTableStrategy(DataObject table, string alias)
        {
            _table = table;
            _alias = alias;
        }

        public void AssignSqlFunctionToFromClause(SQLFunction sqlFunction)
        {
            // Attaches the function only when it targets this same table definition and the table
            // has a column whose name equals the function name exactly (ordinal, case-sensitive).
            if (_table.GetTableDefinition().Equals(sqlFunction.TableDefinition)
                && _table.GetTableDefinition().Columns.Any(a => string.Equals(a.ColumnName, sqlFunction.Name)))
                _table.AddFunctionColumn(sqlFunction);
        }

        public void UpdateTableMap(TableMap tableMap)
        {
            var aliasedTable = new AliasedTable(_table.GetTableDefinition()) {Alias = _alias};
            tableMap.Add(aliasedTable);
            // Reads the alias back from the registered table so that GetAlias returns the alias it
            // holds after Add.
            _alias = aliasedTable.Alias;
        }

        public string GetAlias()
        {
            return _alias;
        }
    }
}
