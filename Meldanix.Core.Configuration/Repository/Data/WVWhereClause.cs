/*
 * Holds one condition of a where clause: a database column, the value to compare against, and the
 * comparison operator. The two-argument constructor defaults the operator to Equals, and all three
 * parts can still be set afterwards.
 */
using System;
using Meldanix.Data;

namespace Meldanix.Core.Configuration.Repository.Data
{
    public class WVWhereClause
    {
        private DatabaseColumn _columnName;
        /// <summary>
        /// Typed as Object, so any value fits; nothing here checks it against the column.
        /// </summary>
        private Object _columnValue;
        private Operator _operator;

        public WVWhereClause(DatabaseColumn columnName, Object columnValue, Operator op)
        {
            _columnName = columnName;
            _columnValue = columnValue;
            _operator = op;
        }

        public WVWhereClause(DatabaseColumn columnName, Object columnValue)
        {
            _columnName = columnName;
            _columnValue = columnValue;
            _operator = Operator.Equals;
        }

        public DatabaseColumn ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        public Object ColumnValue
        {
            get { return _columnValue; }
            set { _columnValue = value; }
        }

        public Operator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }
    }
}
