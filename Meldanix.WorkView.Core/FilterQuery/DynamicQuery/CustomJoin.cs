/*
 * Records one join between a table already in the query and a new table as two table/column pairs;
 * it holds the names and builds no SQL itself.
 */
namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class CustomJoin
    {
        #region Fields

        private string _tableName;
        private string _tableJoinColumn;
        private string _existingJoinTableName;
        private string _existingjoinColumnName;

        #endregion

        #region Constructor

        /// <summary>
        /// The arguments give the existing side first, as table then column, followed by the new
        /// table and its join column.
        /// </summary>
        public CustomJoin(string existingJoinTableName, string existingJoinColumnName, string tableName, string tableJoinColumn)
        {
            _tableName = tableName;
            _tableJoinColumn = tableJoinColumn;

            _existingjoinColumnName = existingJoinColumnName;
            _existingJoinTableName = existingJoinTableName;
        }

        /// <summary>
        /// Same mapping from two columns, using an explicit conversion of each DatabaseColumn to
        /// string. For example, existing column C1 on T1 and new column C2 on T2 give TableName T2,
        /// TableJoinColumn C2, ExistingJoinTableName T1 and ExistingjoinColumnName C1.
        /// </summary>
        public CustomJoin(CustomColumn existingCustomColumn, CustomColumn newCustomColumn)
        {
            _tableName = newCustomColumn.TableName;
            _tableJoinColumn = (string)newCustomColumn.DatabaseColumn;

            _existingjoinColumnName = (string)existingCustomColumn.DatabaseColumn;
            _existingJoinTableName = existingCustomColumn.TableName;
        }
        #endregion
        #region Properties

        public string TableName
        {
            get { return _tableName; }
        }

        public string TableJoinColumn
        {
            get { return _tableJoinColumn; }
        }

        public string ExistingjoinColumnName
        {
            get { return _existingjoinColumnName; }
        }

        public string ExistingJoinTableName
        {
            get { return _existingJoinTableName; }
        }

        #endregion
    }
}
