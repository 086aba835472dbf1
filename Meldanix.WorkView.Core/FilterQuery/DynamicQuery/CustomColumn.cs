/*
 * A select column tied to a named table, on top of the column and SQL function handled by
 * DynamicColumn.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class CustomColumn : DynamicColumn
    {
        #region Fields

        private string _tableName;

        #endregion

        #region Constructor
        public CustomColumn(string tableName, DatabaseColumn columnName)
            : this(tableName, columnName, WVSQLFunction.None)
        {
        }
        /// <summary>
        /// The base takes only the function, so the column is set here in the inherited
        /// _databaseColumn field; the shorter overload passes WVSQLFunction.None.
        /// </summary>
        public CustomColumn(string tableName, DatabaseColumn columnName, WVSQLFunction selectFunction)
            : base(selectFunction)
        {
            _tableName = tableName;
            _databaseColumn = columnName;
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
