/*
 * Supplies the FROM clause source for an inline view. It registers the view's own aliased table in
 * a TableMap and exposes the view's projected columns under that alias.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class InlineViewStrategy : IFromClauseStrategy
    {
        private InlineView _inlineView;

        internal InlineViewStrategy(InlineView inlineView)
        {
            _inlineView = inlineView;
        }

        public void AssignSqlFunctionToFromClause(SQLFunction sqlFunction)
        {
            // Nop because inline view already has its function columns
        }

        public IEnumerable<DatabaseColumn> CreateProjectedColumns()
        {
            // Recreates each projected column under the view's alias and table definition.
            return DatabaseColumn.Create(_inlineView.AliasedTable.Alias,
                                         _inlineView.AliasedTable.TableDefinition,
                                         _inlineView.ProjectedDatabaseColumns.ToArray());
        }

        public void UpdateTableMap(TableMap tableMap)
        {
            tableMap.Add(_inlineView.AliasedTable);
        }

        /// <summary>
        /// No alias is kept by this strategy. The alias is held on the view's AliasedTable, which
        /// UpdateTableMap registers.
        /// </summary>
        public string GetAlias()
        {
            return null;
        }
    }
}
