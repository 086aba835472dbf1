/*
 * Gathers the distinct database columns found in GROUP BY items and flags any function column. It
 * serves as both the projected-column visitor and the case-column visitor, so columns nested in
 * CASE expressions reach the same set.
 */
using System.Collections.Generic;
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class GroupByColumnVisitor : IProjectedColumnVisitor, ICaseColumnVisitor
    {
        /// <summary>
        /// A HashSet ensures a column that is grouped twice, or repeated inside a CASE, is returned
        /// once.
        /// </summary>
        private HashSet<IDatabaseColumn> _groupByColumns = new HashSet<IDatabaseColumn>();

        public GroupByColumnVisitor()
        {
        }

        public IEnumerable<IDatabaseColumn> GroupByColumns { get { return _groupByColumns; } }

        public bool ContainsFunctionColumns { get; private set; }

        #region IProjectedColumnVisitor

        public void Visit(IDatabaseColumn databaseColumn)
        {
            _groupByColumns.Add(databaseColumn);
        }

        public void Visit(ISqlFunction function)
        {
            // Nothing here resets the flag, so one function makes ContainsFunctionColumns true for
            // the whole build.
            ContainsFunctionColumns = true;
        }

        public void Visit(ISqlExpression expression)
        {
            // Passes itself to both nested visitors so that CASE columns are added to this
            // visitor's own set.
            GroupBySqlExpressionVisitor visitor = new GroupBySqlExpressionVisitor(new GroupByCaseExpresssionVisitor(this), this);
            expression.Accept(visitor);
        }

        /// <summary>
        /// Literals are constants and add no column to the GROUP BY set.
        /// </summary>
        public void Visit<T>(LiteralColumn<T> column)
        {

        }

        #endregion
    }

}
