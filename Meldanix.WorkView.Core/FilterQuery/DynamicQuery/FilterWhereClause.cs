/*
 * Builds one WHERE condition of a dynamic filter query from a filter constraint or from explicit
 * values. The main constructor stores the address, operator, value, connector, grouping, scope and
 * parenthesis counts. The constraint-based overload also records IS NULL and IS NOT NULL operators
 * and the SQL function. The database column is resolved at construction, and the dotted address is
 * created only when first requested.
 */
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.FilterQuery.DynamicQuery;
using Meldanix.Data;
using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class FilterWhereClause : DynamicWhereClause
    {
        private string _dataAddress;
        private string _dataSourceName;
        private IDataObjectHelper _dataObjectHelper;
        private IDottedAddress? _dottedAddress;        
        private WVSQLFunction _sqlFunction;

        public FilterWhereClause(
            string dataSourceName,
            IDataObjectHelper dataObjectHelper,
            IFilterConstraint constraint, long classId) : this(dataSourceName, dataObjectHelper, WVSQLFunction.None, constraint, classId)
        {
        }

        /// <summary>
        /// Unpacks the constraint through IFilterConstraintProperties and through its own members;
        /// classId only feeds the column lookup.
        /// </summary>
        public FilterWhereClause(string dataSourceName, IDataObjectHelper dataObjectHelper, WVSQLFunction sqlFunction, IFilterConstraint constraint, long classId) : this(dataObjectHelper, ((IFilterConstraintProperties)constraint).DataAddress,
            constraint.MeldanixDataOperator, ((IFilterConstraintProperties)constraint).AttributeValue, constraint.MeldanixDataConnector, ((IFilterConstraintProperties)constraint).GroupingFlags, dataSourceName, constraint.LeftParenCount,
              constraint.RightParenCount, constraint.ConstraintScope, classId)
        {
            // IS NULL and IS NOT NULL take no comparison value; these flags record which of the
            // two applies.
            if (((IFilterConstraintProperties)constraint).Operator == wvOperator.IS_NULL)
            {
                _isNullOperator = true;
            }
            else if (((IFilterConstraintProperties)constraint).Operator == wvOperator.IS_NOT_NULL)
            {
                _isNotNullOperator = true;
            }
            _sqlFunction = sqlFunction;
        }

        public FilterWhereClause(IDataObjectHelper dataObjectHelper, string dataAddress, Meldanix.Data.Operator op, object columnValue, Meldanix.Data.Connector con, wvGrouping group, string dataSourceName, long leftParaCount = 0, long rightParaCount = 0, Meldanix.Data.ConstraintScope scope = ConstraintScope.None, long classID = 0) : base(op, columnValue, con, group, scope)
        {
            _dataObjectHelper = dataObjectHelper;
            // An address of exactly "97" is stored as "99"; any other address is kept unchanged.
            _dataAddress = dataAddress == "97" ? "99" : dataAddress;
            _dataSourceName = dataSourceName;
            _databaseColumn = DynamicQueryUtility.GetDottedAddressColumnName(_dataObjectHelper, dataSourceName, dataAddress, classID);
            // When the ODBC WHERE clause is built, these counts become that many opening and
            // closing parentheses around this condition.
            _leftParenCount = leftParaCount;
            _rightParenCount = rightParaCount;
        }

        /// <summary>
        /// Overload for callers that supply a SQL function directly; it passes zero parenthesis
        /// counts and class ID 0.
        /// </summary>
        public FilterWhereClause(IDataObjectHelper dataObjectHelper, WVSQLFunction sqlFunction, string dataAddress, Meldanix.Data.Operator op, object columnValue, Meldanix.Data.Connector con,
            wvGrouping group, string dataSourceName, Meldanix.Data.ConstraintScope scope) : this(dataObjectHelper, dataAddress, op, columnValue, con, group, dataSourceName, 0, 0, scope, 0)
        {
            _sqlFunction = sqlFunction;
        }

        public WVSQLFunction SqlFunction
        {
            get { return _sqlFunction; }
        }

        public string DataAddress
        {
            get { return _dataAddress; }
        }

        public IDottedAddress DottedAddress
        {
            get
            {
                // Built from the stored, possibly substituted, address on first read and then
                // cached.
                if (_dottedAddress == null)
                {
                    _dottedAddress = _dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_dataSourceName, null!, _dataAddress);
                }
                return _dottedAddress;
            }
        }
    }
}
