using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Keywords;
using Meldanix.Logging;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains basic criteria of keyword search queries (quick, advanced, stored).
    /// It is composed of the keyword, the operator to be applied to the keyword,
    /// and whether or not the keyword should have an OR or AND relation to other keywords
    /// </summary>
    public class QueryKeyword : DynamicDataObject,
                                IDynamicKeywordObject,
                                ICloneable,
                                IEquatable<QueryKeyword>,
                                global::Meldanix.IQueryKeyword
    {
        /// <summary>
        /// The values follow declaration order, from Standard = 0 to Record = 3.
        /// </summary>
        internal enum ContextType : long
        {
            Standard,
            KeyGroup,
            Folder,
            Record
        }

        private readonly Session _session;
        private Keyword _keyword;
        private KeywordOperator _op;
        private KeywordRelation _relation;
        private KeyQueryType _queryType;
        private bool _securityKeyword;
        private KeywordType _keywordType;
        private ISubQuery _subQuery;
        private QueryKeywordTable _keywordTable;
        private string _subQueryString;

        /// <summary>
        /// Creates a new QueryKeyword using a new Keyword based off the KeywordType given
        /// </summary>
        /// <param name="session">The Meldanix.Core.Session being used for the query</param>
        /// <param name="key">The keyword for which this is the query condition</param>
        /// <param name="op">The operator for this query condition</param>
        /// <param name="relation">Whether this condition is to be combined with others using AND or OR</param>
        /// <param name="queryType">Whether this represents a query about documents (KeyQueryType.Document)
        /// or about folders (KeyQueryType.Folder)</param>
        public QueryKeyword(Session session, Keyword key, KeywordOperator op,
                            KeywordRelation relation, KeyQueryType queryType)
        {
            _session = session;
            _keyword = key;
            _op = op;
            _relation = relation;
            _queryType = queryType;
            // The key is dereferenced here, so passing a null keyword throws.
            _keywordType = _keyword.KeywordType;
        }

        public QueryKeyword(Session session, KeywordType keyType, ISubQuery subquery, KeywordOperator op, KeywordRelation relation, KeyQueryType queryType)
        {
            // A subquery condition is valid only with IN or NOT IN; any other operator is rejected
            // before anything is stored.
            if (op != KeywordOperator.In && op != KeywordOperator.NotIn)
            {
                throw new ArgumentException("Subqueries can only be used with the IN or NOT IN operators");
            }

            // An empty keyword of the type is created so that Keyword, IsDualTable and
            // TableDefinition still work when the values come from the subquery.
            _keyword = keyType.CreateKeyword(session);
            _keywordType = keyType;
            _session = session;
            _subQuery = subquery;
            _op = op;
            _relation = relation;
            _queryType = queryType;
        }

        public QueryKeyword(Session session, KeywordType keyType, string subquery, KeywordOperator op, KeywordRelation relation, KeyQueryType queryType)
        {
            if (op != KeywordOperator.In && op != KeywordOperator.NotIn)
            {
                throw new ArgumentException("Subqueries can only be used with the IN or NOT IN operators");
            }

            _keyword = keyType.CreateKeyword(session);
            _keywordType = keyType;
            _session = session;
            _subQueryString = subquery;
            _op = op;
            _relation = relation;
            _queryType = queryType;
        }

        /// <summary>
        /// Creates a new QueryKeyword using a new Keyword based off the KeywordType given
        /// </summary>
        /// <param name="session">The Meldanix.Core.Session being used for the query</param>
        /// <param name="key">The keyword for which this is the query condition</param>
        /// <param name="queryType">Whether this represents a query about documents (KeyQueryType.Document)
        /// or about folders (KeyQueryType.Folder)</param>
        public QueryKeyword(Session session, Keyword key, KeyQueryType queryType) : this(session, key, KeywordOperator.Equals, KeywordRelation.AND, queryType)
        {
        }

        public static QueryKeyword CreateQueryKeyword(Session session, KeywordType keyType, KeyQueryType queryType)
        {
            Keyword key = keyType.CreateKeyword(session);
            return new QueryKeyword(session, key, queryType);
        }

        public static QueryKeyword CreateQueryKeyword(Session session, UserDefinedQueryKeyword keyword, KeyQueryType queryType)
        {
            // The keyword type is looked up by ID in the session's data source, and the stored
            // value is set as a normalized string before the condition is built.
            Keyword key = KeywordType.FromID(session.DataSourceName, keyword.KeyTypeID).CreateKeyword(session);
            key.SetNormalizedString(keyword.Value);
            return new QueryKeyword(session, key, keyword.Operator, keyword.Relation, queryType);
        }

        #region IDynamicDataObject Members

        public override void Load(IDataObjectLoader loader)
        {
            // A temporary value of the keyword type reads the stored column, and only its raw
            // value is copied, so the keyword object itself is kept.
            IKeywordValue tmpKeywordValue = KeywordValueUtility.CreateKeywordValue(_session, _keywordType, null, 0);
            tmpKeywordValue.Load(loader);

            _keyword.Value.RawValue = tmpKeywordValue.RawValue;
        }

        /// <summary>
        /// The default <see cref="Meldanix.Data.TableDefinition"/> which describes the table and column used
        /// to store the <see cref="Keyword"/> being used in the query.
        /// </summary>
        public override TableDefinition TableDefinition
        {
            get
            {
                // Only document and folder queries have a keyword table; any other query type
                // gives null.
                switch (_queryType)
                {
                    case KeyQueryType.Folder:
                        {
                            return _keyword.KeywordType.GetFolderKeywordTableDefinition();
                        }
                    case KeyQueryType.Document:
                        {
                            return _keyword.KeywordType.GetDocumentKeywordTableDefinition();
                        }
                    //above case statements are our expected cases.
                    default:
                        {
                            return null;
                        }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The Meldanix.Core.Keyword being queried for
        /// </summary>
        public Keyword Keyword
        {
            get
            {
                // A multi-value or linked-value keyword reads from the dual table once that table
                // has been created; until then the plain keyword is returned.
                if (IsDualTable && _keywordTable != null)
                {
                    return _keywordTable.Keyword;
                }
                return _keyword;
            }
        }

        public ISubQuery SubQuery
        {
            get { return _subQuery; }
        }

        public string SubQueryString
        {
            get { return _subQueryString; }
        }

        /// <summary>
        /// The keyword type of the <see cref="Meldanix.Core.Keyword"/> being queried for
        /// </summary>
        public KeywordType KeywordType
        {
            get { return _keywordType; }
        }

        /// <summary>
        /// The Meldanix.Core.KeywordRelation used to combine this condition
        /// with the others
        /// </summary>
        public KeywordRelation Relation
        {
            get { return _relation; }
            internal set { _relation = value; }
        }

        /// <summary>
        /// The Meldanix.Core.KeywordOperator used to define this query condition
        /// </summary>
        public KeywordOperator Operator
        {
            get { return _op; }
            internal set { _op = value; }
        }

        /// <summary>
        /// Whether this QueryKeyword represents a query about documents
        /// (KeyQueryType.Document) or about folders (KeyQueryType.Folder)
        /// </summary>
        public KeyQueryType QueryType
        {
            get { return _queryType; }
        }

        /// <summary>
        /// Whether this keyword is confidential
        /// </summary>
        internal bool SecurityKeyword
        {
            get { return _securityKeyword; }
            set { _securityKeyword = value; }
        }

        /// <summary>
        /// Returns the Keyword Operator as a string
        /// </summary>
        internal string OperatorString
        {
            get
            {
                return _op.OperatorAsString();
            }
        }

        /// <summary>
        /// Returns whether or not this is using a dual table
        /// </summary>
        public bool IsDualTable
        {
            // MultiValue and LinkedValue keywords are stored in a separate dual table.
            get { return _keyword.DataType == KeywordDataType.MultiValue || _keyword.DataType == KeywordDataType.LinkedValue; }
        }

        DynamicDualTableObject IDynamicKeywordObject.KeywordTable
        {
            get
            {
                if (IsDualTable)
                {
                    // The dual table is created the first time it is requested and then reused.
                    if (_keywordTable == null)
                    {
                        _keywordTable = new QueryKeywordTable(_session, _keywordType);
                    }
                    return _keywordTable;
                }
                //null keyword tables are fine.
                return null;
            }
        }

        /// <summary>
        /// Returns whether this QueryKeyword's Keyword supports case-sensitive searching
        /// </summary>
        public bool CaseSensitiveSearchEnabled
        {
            get { return _keyword.KeywordType.SupportsCaseSensitiveSearching; }
        }

        internal Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Returns whether this QueryKeyword's underlying keyword is case-sensitive.
        /// </summary>
        public bool IsMixedCase
        {
            get { return _keyword.KeywordType.CaseSensitive; }
        }

        #endregion Properties

        #region MemberOverrides

        /// <summary>
        /// Returns a clone of this QueryKeyword
        /// </summary>
        public override object Clone()
        {
            // The keyword is cloned so that changing the copy's value does not change this
            // condition. The subquery and the dual table are still shared with the copy.
            QueryKeyword otherCopy = (QueryKeyword)MemberwiseClone();
            otherCopy._keyword = (Keyword)_keyword.Clone();
            return otherCopy;
        }

        /// <summary>
        /// Returns true if the given QueryKeyword is identical to this one
        /// </summary>
        /// <param name="other">The entity being compared to this QueryKeyword</param>
        public bool Equals(QueryKeyword other)
        {
            // Relation is ignored, so AND and OR conditions with the same keyword, operator and
            // query type are equal. A null argument throws.
            return other._keyword.Equals(_keyword) &&
                   other._op == _op &&
                   other._queryType == _queryType;
        }

        /// <summary>
        /// Gets the integer Hash code for this query criterion.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals, so equal conditions get the same hash. The two
            // multiplications by 29 scale the query type by 841.
            int keyHash = _queryType.GetHashCode();
            keyHash *= 29;
            keyHash *= 29;
            keyHash = keyHash ^ (_op.GetHashCode() * 29);
            keyHash = keyHash ^ _keyword.GetHashCode();

            return keyHash;
        }

        #endregion //MemberOverrides

        private class QueryKeywordTable : DynamicDualTableObject
        {
            private KeywordType _keywordType;
            private Session _session;
            private Keyword _keyword;

            internal QueryKeywordTable(Session session,
                                       KeywordType keywordType)
            {
                _session = session;
                _keywordType = keywordType;
                _keyword = _keywordType.CreateKeyword(_session);
            }

            #region Overrides

            public override TableDefinition TableDefinition
            {
                get
                {
                    return _keywordType.GetDualTableKeywordTableDefinition();
                }
            }

            public Keyword Keyword
            {
                get
                {
                    return _keyword;
                }
            }

            public override void Load(IDataObjectLoader loader)
            {
                // Follows the same pattern as QueryKeyword.Load, but reads from the dual-table
                // definition into this table's own keyword.
                IKeywordValue tmpKeywordValue = KeywordValueUtility.CreateKeywordValue(_session, _keywordType, null, 0);
                tmpKeywordValue.Load(loader);

                _keyword.Value.RawValue = tmpKeywordValue.RawValue;
            }

            /// <summary>
            /// The id of what this dual table is linked to
            /// </summary>
            public override long InstanceID
            {
                // The dual-table row is linked through the keyword type ID.
                get { return _keywordType.ID; }
            }

            #endregion
        }

        public long InstanceID
        {
            get { return _keywordType.ID; }
        }

        #region IQueryKeyword
        global::Meldanix.Keywords.IKeyword global::Meldanix.IQueryKeyword.Keyword
        {
            get { return Keyword; }
        }

        global::Meldanix.Keywords.KeywordRelation global::Meldanix.IQueryKeyword.Relation
        {
            get { return Relation; }
        }

        global::Meldanix.Keywords.KeywordOperator global::Meldanix.IQueryKeyword.Operator
        {
            get { return Operator; }
        }
        #endregion //IQueryKeyword

    }
}
