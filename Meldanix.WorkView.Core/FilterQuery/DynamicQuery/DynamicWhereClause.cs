/*
 * Holds one condition of a dynamic query's where or having list: the operator, the value to
 * compare, the connector that joins it to its neighbours, its grouping and scope, and parenthesis
 * counts. The constructor sets both connector fields from one argument, so PreviousConnector
 * starts equal to Connector, and the two differ only after one of their setters is called. The
 * null and not-null flags are protected and never set in this class, so they read false unless a
 * derived class assigns them.
 */
using System;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    /// <summary>
    /// Column item present inside where list of static bulk query
    /// </summary>
    internal abstract class DynamicWhereClause
        : DynamicClass, IDynamicWhereClause
    {
        #region Variables
        private Operator _operator;
        private Connector _connector;
        private Connector _previousConnector;
        private ConstraintScope _scope;
        private object _columnValue;
        private wvGrouping _grouping;
        protected Boolean _isNullOperator;
        protected Boolean _isNotNullOperator;
        /// <summary>
        /// Counts of opening and closing parentheses written around this condition. Nothing here
        /// checks that they balance or stay non-negative.
        /// </summary>
        protected long _leftParenCount;
        protected long _rightParenCount;
        #endregion Variables


        #region Constructor
        public DynamicWhereClause(Operator op, object columnValue, Connector con, wvGrouping group, ConstraintScope scope)
        {
            _operator = op;
            _columnValue = columnValue;
            _connector = con;
            _previousConnector = con;
            this._grouping = group;
            this._scope = scope;
        }
        #endregion Constructor

        #region Properties

        #region Public Properties
        /// <summary>
        /// Operator type
        /// </summary>
        public Operator Operator
        {
            get { return _operator; }
            // Internal setter: code in this assembly may rewrite the operator after construction,
            // while other callers can only read it.
            internal set { _operator = value; }
        }

        /// <summary>
        /// True if operator is null type
        /// </summary>
        public Boolean IsNullOperator
        {
            get { return _isNullOperator; }
        }

        /// <summary>
        /// left parenthesis count
        /// </summary>
        public long LeftParenCount
        {
            get
            {
                return _leftParenCount;
            }
            set
            {
                _leftParenCount = value;
            }
        }

        /// <summary>
        /// right parenthesis count
        /// </summary>
        public long RightParenCount
        {
            get
            {
                return _rightParenCount;
            }
            set
            {
                _rightParenCount = value;
            }
        }

        /// <summary>
        /// True if operator is not null type
        /// </summary>
        public Boolean IsNotnullOperator
        {
            get { return _isNotNullOperator; }
        }

        /// <summary>
        /// Where clause value
        /// </summary>
        public object ColumnValue
        {
            get { return _columnValue; }
            // Like Operator, the value can be replaced only from inside this assembly. It is held
            // as object, so its type depends on what the caller passed in.
            internal set { _columnValue = value; }
        }

        public wvGrouping Grouping
        {
            get { return _grouping; }
        }

        public Connector Connector
        {
            get { return this._connector; }
            set { this._connector = value; }
        }

        public Connector PreviousConnector
        {
            get { return this._previousConnector; }
            set { this._previousConnector = value; }
        }

        public ConstraintScope Scope
        {
            get { return this._scope; }
            set { this._scope = value; }
        }
        #endregion Public Properties

        #endregion Properties
    }
}
