namespace Meldanix.WorkView.Core.Query
{
    using System.Collections.Generic;

    using Meldanix.Data;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// The query item.
    /// </summary>
    internal class QueryItem : IQueryItem
    {
        #region Fields

        private IQueryJoin _queryJoin;
        private IQueryJoinTable _queryMainTable;
        private TableDefinition _tableDef;
        private Join _meldanixDataJoin;
        private WorkViewCaseSensitiveWhereClause _whereClause;
        private WorkViewCaseSensitiveJoinWhereClause _joinWhereClause;
        private OrderClause _orderClause;
        private JoinOrderClause _joinOrderClause;
        private List<string> _columnDataAddresses;
        private List<ColumnDefinition> _columnDefinitions;
        /// <summary>
        /// The initializer only matters until a constructor runs. Both constructors overwrite it
        /// with the generated join's map.
        /// </summary>
        private Dictionary<string, List<long>> _mapOfEditorViewRelatedOdbcExternalAttributeIds = new Dictionary<string, List<long>>();
        /// <summary>
        /// Starts empty and is exposed without a copy, so callers add to this list directly.
        /// </summary>
        private List<string> _attributesToWrapInABS = new List<string>();
        #endregion

        #region Constructors
        /// <summary>
        /// Built from a plain where clause and order clause. The join where and join order clauses
        /// start empty, so their properties report null. A null whereClause or orderClause becomes
        /// an empty instance, so the backing fields are never null.
        /// </summary>
        public QueryItem(GeneratedJoin generatedJoin, IQueryJoinTable mainTable, TableDefinition td, WorkViewCaseSensitiveWhereClause whereClause, OrderClause orderClause,
                 List<string> columnDataAddresses, List<ColumnDefinition> columnDefinitions)
        {
            _queryJoin = generatedJoin.QueryJoin;
            _queryMainTable = mainTable;
            _tableDef = td;
            _whereClause = whereClause == null ? new WorkViewCaseSensitiveWhereClause() : whereClause;
            _joinWhereClause = new WorkViewCaseSensitiveJoinWhereClause();
            _orderClause = orderClause == null ? new OrderClause() : orderClause;
            _joinOrderClause = new JoinOrderClause();
            // The data join is converted once, here. Later changes to the IQueryJoin are not
            // picked up, and a null QueryJoin leaves MeldanixDataJoin null.
            _meldanixDataJoin = _queryJoin == null ? null : _queryJoin.ToMeldanixDataJoin();
            _columnDataAddresses = columnDataAddresses;
            _columnDefinitions = columnDefinitions;

            // This replaces the empty dictionary from the field initializer with the generated
            // join's map, so it can be null if the generated join supplies null.
            _mapOfEditorViewRelatedOdbcExternalAttributeIds = generatedJoin.MapOfEditorViewRelatedOdbcExternalAttributeIds;
        }

        /// <summary>
        /// Built from a join where clause and join order clause. The plain where and order clauses
        /// start empty and ColumnDefinitions is null, so callers must null-check ColumnDefinitions
        /// on items made this way.
        /// </summary>
        public QueryItem(GeneratedJoin generatedJoin, IQueryJoinTable mainTable, TableDefinition td, WorkViewCaseSensitiveJoinWhereClause joinWhereClause, JoinOrderClause joinOrderClause, List<string> columnDataAddresses)
        {
            _queryJoin = generatedJoin.QueryJoin;
            _queryMainTable = mainTable;
            _tableDef = td;
            _whereClause = new WorkViewCaseSensitiveWhereClause();
            _joinWhereClause = joinWhereClause == null ? new WorkViewCaseSensitiveJoinWhereClause() : joinWhereClause;
            _orderClause = new OrderClause();
            _joinOrderClause = joinOrderClause == null ? new JoinOrderClause() : joinOrderClause;
            _meldanixDataJoin = _queryJoin == null ? null : _queryJoin.ToMeldanixDataJoin();
            _columnDataAddresses = columnDataAddresses;
            _columnDefinitions = null;

            _mapOfEditorViewRelatedOdbcExternalAttributeIds = generatedJoin.MapOfEditorViewRelatedOdbcExternalAttributeIds;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the columns specified for the query
        /// </summary>
        public List<ColumnDefinition> ColumnDefinitions
        {
            get
            {
                return _columnDefinitions;
            }
        }

        /// <summary>
        /// Gets the Meldanix.Data.Join for this query item
        /// </summary>
        public Join MeldanixDataJoin
        {
            get
            {
                return _meldanixDataJoin;
            }
        }

        /// <summary>
        /// Gets the IQueryJoin object for this query item
        /// </summary>
        public IQueryJoin wvQueryJoin
        {
            get
            {
                return _queryJoin;
            }
        }

        /// <summary>
        /// Gets the IQueryJoinTable for this query item
        /// </summary>
        public IQueryJoinTable QueryMainTable
        {
            get
            {
                return _queryMainTable;
            }
        }

        /// <summary>
        /// Gets and sets the Meldanix.Data.TableDefinition for this query item
        /// </summary>
        public TableDefinition TableDef
        {
            get
            {
                return _tableDef;
            }
            set
            {
                _tableDef = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not this item is a join
        /// </summary>
        public bool IsJoin
        {
            get
            {
                // A query counts as a join only when the generated join carried an IQueryJoin. The
                // join where and join order clauses are not checked here.
                return _queryJoin != null;
            }
        }

        /// <summary>
        /// Gets the Meldanix.Data where clause for this query item
        /// </summary>
        public WorkViewCaseSensitiveWhereClause WhereClause
        {
            get
            {
                // An empty clause is reported as null, so callers can treat "no filter" and
                // "absent" the same. The backing field itself is never null.
                if (_whereClause.IsEmpty)
                {
                    return null;
                }
                return _whereClause;
            }
        }

        /// <summary>
        /// Gets the Meldanix.Data JoinWhere clause for this query item
        /// </summary>
        public WorkViewCaseSensitiveJoinWhereClause JoinWhereClause
        {
            get
            {
                // Same rule as WhereClause: an empty join where clause is reported as null.
                if (_joinWhereClause.IsEmpty)
                {
                    return null;
                }
                return _joinWhereClause;
            }
        }

        /// <summary>
        /// Gets the Meldanix.Data order clause for this query item
        /// </summary>
        public OrderClause OrderClause
        {
            get
            {
                // An empty order clause is reported as null, meaning no sorting is applied.
                if (_orderClause.IsEmpty)
                {
                    return null;
                }
                return _orderClause;
            }
        }

        /// <summary>
        /// Gets the Meldanix.Data join order clause for this query item
        /// </summary>
        public JoinOrderClause JoinOrderClause
        {
            get
            {
                // An empty join order clause is reported as null.
                if (_joinOrderClause.IsEmpty)
                {
                    return null;
                }
                return _joinOrderClause;
            }
        }


        /// <summary>
        /// GET: Retrieves the data addresses we'll need to look up from the query hits
        /// </summary>
        public List<string> ColumnDataAddresses
        {
            get
            {
                // The list is stored as passed in, so later changes by the caller show up here.
                return _columnDataAddresses;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so additions by callers go straight into this query
        /// item.
        /// </summary>
        internal List<string> AttributesToWrapInAbsoluteFunction
        {
            get
            {
                return _attributesToWrapInABS;
            }
        }

        /// <summary>
        /// For ODBC External Attributes, this dictionary holds the ExternalAttributeID and RelatedAttributeIDs
        /// Following the format "Dictionary<"[ExternalAttributeId]", List<long>[RelatedAttributeIDs's]>"
        /// </summary>
        public Dictionary<string, List<long>> MapOfEditorViewRelatedOdbcExternalAttributeIds
        {
            get
            {
                return _mapOfEditorViewRelatedOdbcExternalAttributeIds;
            }
            set
            {
                _mapOfEditorViewRelatedOdbcExternalAttributeIds = value;
            }
        }
        #endregion
    }
}
