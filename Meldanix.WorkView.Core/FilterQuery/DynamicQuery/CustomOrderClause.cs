/*
 * An ORDER BY entry for a column on a named table, with the sort direction passed to
 * DynamicOrderClause.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class CustomOrderClause : DynamicOrderClause
    {
        #region Fields

        private string _tableName;

        #endregion
        #region Constructor

        public CustomOrderClause(string tableName, DatabaseColumn databaseColumn, OrderType order)
            : base(order)
        {
            _tableName = tableName;
            _databaseColumn = databaseColumn;
        }

        /// <summary>
        /// Copies the table and column from col without keeping col itself, unlike the custom where
        /// and in clauses; col must not be null.
        /// </summary>
        public CustomOrderClause(CustomColumn col, OrderType order) : base(order)
        {
            _tableName = col.TableName;
            _databaseColumn = col.DatabaseColumn;
        }
        #endregion
        #region Properties

        public string TableName
        {
            get { return _tableName; }
        }

        #endregion
    }
}
