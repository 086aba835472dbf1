/*
 * A WHERE condition that compares a column on a named table with a value; operator, value,
 * connector, grouping and scope go to DynamicWhereClause.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class CustomWhereClause : DynamicWhereClause
    {
        #region Fields

        private string _tableName = null;
        private CustomColumn _customColumn;

        #endregion
        #region Constructor

        /// <summary>
        /// Only the table and column are stored here, so DynamiColumn stays null for clauses built
        /// this way.
        /// </summary>
        public CustomWhereClause(string tableName, DatabaseColumn columnName, Operator op, object columnValue, Connector con,
            wvGrouping group, ConstraintScope scope) : base(op, columnValue, con, group, scope)
        {
            _tableName = tableName;
            _databaseColumn = columnName;
        }

        /// <summary>
        /// Also keeps col, so DynamiColumn returns it; col must not be null.
        /// </summary>
        public CustomWhereClause(CustomColumn col, Operator op, object columnValue, Connector con, wvGrouping group, ConstraintScope scope) :
            base(op, columnValue, con, group, scope)
        {
            _tableName = col.TableName;
            _databaseColumn = col.DatabaseColumn;
            _customColumn = col;
        }
        #endregion

        #region Properties

        public DynamicColumn DynamiColumn
        {
            get { return _customColumn; }
        }

        public string TableName
        {
            get { return _tableName; }
        }

        #endregion
    }
}
