/*
 * An IN condition whose right side is a nested dynamic query, matched against a column on a named
 * table; connector, grouping and scope go to DynamicWhereClause.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class CustomInClause : DynamicWhereClause
    {
        #region Fields

        private string _tableName = null;
        private CustomColumn _customColumn;
        private DynamicQueryBase _nestedDynamicQuery;

        #endregion

        #region Constructor

        /// <summary>
        /// The base receives Operator.In with an empty string as the value, and the real comparison
        /// set is the nested query kept in NestedQuery. This form leaves DynamiColumn null.
        /// </summary>
        public CustomInClause(string tableName, DatabaseColumn databaseColumn, DynamicQueryBase nestedQuery, Connector con, wvGrouping group, ConstraintScope scope) :
            base(Operator.In, string.Empty, con, group, scope)
        {
            _tableName = tableName;
            _databaseColumn = databaseColumn;
            _nestedDynamicQuery = nestedQuery;
        }

        /// <summary>
        /// Takes the table and column from col, which must not be null, and also exposes col
        /// through DynamiColumn.
        /// </summary>
        public CustomInClause(CustomColumn col, DynamicQueryBase nestedQuery, Connector con,
            wvGrouping group, ConstraintScope scope) :
            base(Operator.In, string.Empty, con, group, scope)
        {
            _tableName = col.TableName;
            _databaseColumn = col.DatabaseColumn;
            _customColumn = col;
            _nestedDynamicQuery = nestedQuery;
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

        public DynamicQueryBase NestedQuery
        {
            get { return _nestedDynamicQuery; }
        }

        #endregion

    }
}
