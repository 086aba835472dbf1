using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix;

namespace Meldanix.Core
{
    /// <summary>
    /// Object containing a user defined query keyword.
    /// </summary>
    public class UserDefinedQueryKeyword : DataObjectContainer<udqkeyword>, IUserDefinedQueryKeyword, ICoreObject
    {
        #region IKeywordRecord Members

        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public UserDefinedQueryKeyword()
        {
        }

        /// <summary>
        /// Parent ID for this keyword value.
        /// </summary>
        public long QueryID
        {
            get { return base.dataObject.cqnum; }
            set { base.dataObject.cqnum = value; }
        }

        /// <summary>
        /// ID of the keyword type for this value.
        /// </summary>
        public long KeyTypeID
        {
            get { return base.dataObject.keytypenum; }
            set { base.dataObject.keytypenum = value; }
        }

        /// <summary>
        /// Record ID.  This is null for search string entities, and the multiple
        /// record entity ID for search form entities.
        /// </summary>
        public long KeysetID
        {
            get { return base.dataObject.keysettablenum; }
            set { base.dataObject.keysettablenum = value; }
        }

        /// <summary>
        /// Record ID.  This is null unless the keysets are enclosed in the
        /// IncludeObjectType data tag.
        /// </summary>
        public long RecordID
        {
            get { return base.dataObject.recordnum; }
            set { base.dataObject.recordnum = value; }
        }

        /// <summary>
        /// Value of this keyword.
        /// </summary>
        public string Value
        {
            get { return base.dataObject.keyvaluechar; }
            set { base.dataObject.keyvaluechar = value; }
        }

        /// <summary>
        /// Operator for this keyword value.
        /// </summary>
        public KeywordOperator Operator
        {
            get { return (KeywordOperator)base.dataObject.keyoperator; }
            set { base.dataObject.keyoperator = (long)value; }
        }

        /// <summary>
        /// Relation for this keyword value.
        /// </summary>
        public KeywordRelation Relation
        {
            get { return (KeywordRelation)base.dataObject.relation; }
            set { base.dataObject.relation = (long)value; }
        }

        /// <summary>
        /// Sequence number for this keyword value.
        /// </summary>
        public long Sequence
        {
            get { return base.dataObject.seqnum; }
            set { base.dataObject.seqnum = value; }
        }

        /// <summary>
        /// Currency format ID for this keyword value.
        /// </summary>
        public long CurrencyFormatID
        {
            get { return base.dataObject.currencyformatnum; }
            set { base.dataObject.currencyformatnum = value; }
        }

        /// <summary>
        /// Flags for this keyword value.
        /// </summary>
        public long Flags
        {
            get { return base.dataObject.flags; }
            set { base.dataObject.flags = value; }
        }

        /// <summary>
        /// Staticly creates a UserDefinedQueryKeyword from the given 
        /// QueryKeyword.
        /// </summary>
        /// <param name="qkw">QueryKeyword to base the new object on.</param>
        /// <returns></returns>
        public static UserDefinedQueryKeyword FromQueryKeyword(QueryKeyword qkw)
        {
            // Query, keyset and sequence are all zero, so the result is a standalone keyword that
            // is not yet tied to a saved query or record.
            return new UserDefinedQueryKeyword()
            {
                QueryID = 0,
                KeyTypeID = qkw.Keyword.KeywordType.ID,
                KeysetID = 0,
                Value = qkw.Keyword.NormalizedString,
                Operator = qkw.Operator,
                Relation = qkw.Relation,
                Sequence = 0,
                CurrencyFormatID = qkw.Keyword.CurrencyFormatID,
                Flags = 0
            };
        }

        #endregion
    }

    /// <summary>
    /// List of UserDefinedQueryKeyword objects.
    /// </summary>
    public class UserDefinedQueryKeywordList : DataObjectList<UserDefinedQueryKeyword>
    {
        #region Data members

        private List<object> _objectList = null;

        #endregion

        #region Private methods

        #endregion

        #region Public methods

        /// <summary>
        /// Translate the data elements in this class into a list of QueryKeywords and QueryRecords.  
        /// Create the keyword objects with the correct values that are enclosed between QueryRecords.
        /// Create the records out of the keywords with the correct values.
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>List of objects</returns>
        public List<object> ToQueryObjectList(Session session)
        {
            // The list is built on the first call and reused afterwards, so later calls return the
            // same instance even with another session, and later edits to this list are not
            // reflected.
            if (_objectList == null)
            {
                _objectList = new List<object>();
                long sequence = -1;
                QueryRecord query = null;

                foreach (UserDefinedQueryKeyword udqkw in this)
                {
                    QueryKeyword qk = QueryKeyword.CreateQueryKeyword(session, udqkw, KeyQueryType.MetaData);
                    // A keyset ID of zero means a loose keyword; any other value places the
                    // keyword inside a record.
                    if (udqkw.KeysetID == 0)
                        _objectList.Add(qk);
                    else
                    {
                        // Consecutive keywords with the same sequence share one record, so rows
                        // must be ordered by sequence. For sequences 1, 1, 2 this gives two
                        // records holding two keywords and one.
                        if (sequence != udqkw.Sequence)
                        {
                            query = new QueryRecord(session, udqkw.KeysetID, KeyQueryType.MetaData);
                            _objectList.Add(query);
                            // The record takes the relation of its first keyword, and the keywords
                            // inside the record are joined with And.
                            query.Relation = udqkw.Relation;
                            sequence = udqkw.Sequence;
                        }
                        qk.Relation = KeywordRelation.And;
                        query.AddKeyword(qk);
                    }
                }
            }
            return _objectList;
        }
        #endregion
    }
}
