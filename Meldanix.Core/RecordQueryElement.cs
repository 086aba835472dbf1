/*
 * Filters on one key group (a KeywordRecordType) by listing its table and writing a WHERE
 * predicate over the QueryRecord entries added with AddRecord. The table prefix is chosen in the
 * constructor from the storage type. The table name and the alias, 'kg<groupID>' with an optional
 * Tag suffix, are cached until contextChanged. In the WHERE clause the group table is joined to
 * the primary element on the ID column, and records are ORed together. Each keyword predicate is
 * written by KeywordQueryElement.AppendQueryKeywordToFromClause against this element's alias.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Keywords;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;

namespace Meldanix.Core
{
    internal class RecordQueryElement : QueryElementBase
    {
        private KeywordRecordType m_keywordRecordType;
        private Session m_session;
        private string m_alias;
        private string m_tableName;
        private KeyQueryType m_queryType;
        /// <summary>
        /// Chosen once in the constructor; only multiple instance and single instance records are
        /// accepted.
        /// </summary>
        private KeyQueryPrefix m_prefix;
        private List<QueryRecord> m_records = new List<QueryRecord>();

        /// <summary>
        /// Throws InvalidOperationException for any storage type other than multiple or single
        /// instance record.
        /// </summary>
        internal RecordQueryElement(KeyQueryType queryType, KeywordRecordType keywordRecordType, Session session)
        {
            Guard.VerifyArgumentNotNull(keywordRecordType, "keywordRecordType");
            Guard.VerifyArgumentNotNull(session, "session");

            m_queryType = queryType;
            m_keywordRecordType = keywordRecordType;
            m_session = session;
           
            if (keywordRecordType.Type == KeywordStorageType.MultipleInstanceRecord)
                m_prefix = KeyQueryPrefix.MikgTable;
            else if (keywordRecordType.Type == KeywordStorageType.SingleInstanceRecord)
                m_prefix = KeyQueryPrefix.SikgTable;
            else
                throw new InvalidOperationException("Invalid Keyword Record Type: " + this.KeywordRecordType.Type.ToString());
        }

        public KeywordRecordType KeywordRecordType
        {
            get { return m_keywordRecordType; }
        }

        /// <summary>
        /// The record must belong to this group. Once a record with an And relation has been added,
        /// the element accepts no further records.
        /// </summary>
        public void AddRecord(QueryRecord record)
        {
            if (record.KeywordGroup.ID != m_keywordRecordType.ID)
                throw new ArgumentException("Group ID for parameter does not match group ID for element.", "record");
            if (m_records.Count > 0 && m_records[m_records.Count - 1].Relation == KeywordRelation.And)
                throw new InvalidOperationException("This query record is closed, because the last record added used an AND relation");

            m_records.Add(record);
        }

        protected override void contextChanged()
        {
            m_alias = null;
            m_tableName = null;
        }

        /// <summary>
        /// Makes a fresh record list while sharing the QueryRecord objects.
        /// </summary>
        public override object Clone()
        {
            RecordQueryElement retVal = MemberwiseClone() as RecordQueryElement;

            retVal.m_records = new List<QueryRecord>();
            retVal.m_records.AddRange(m_records);

            return retVal;
        }

        public override bool IsPrimaryDisplay(QueryDisplayItem displayItem)
        {
            // Returns false for any keyword type stored in this group.
            if (this.KeywordRecordType.KeywordTypes.Find(displayItem.KeywordType.ID) != null)
            {
                return false;
            }
            return true;
        }

        public override string Alias
        {
            get
            {
                if (string.IsNullOrEmpty(m_alias))
                {
                    if (!string.IsNullOrEmpty(Tag))
                        m_alias = string.Format("kg{0}_{1}", m_keywordRecordType.ID.ToString(), Tag);
                    else
                        m_alias = "kg" + m_keywordRecordType.ID.ToString();
                }
                return m_alias;
            }
        }

        public override string TableName
        {
            get
            {
                if (string.IsNullOrEmpty(m_tableName))
                {
                    m_tableName = string.Format("dranerel.{1}{0}", m_keywordRecordType.ID.ToString(), KeywordDataAccess.GetKeyQueryPrefix(m_queryType, m_prefix));
                }
                return m_tableName;
            }
        }

        public override long SelectColumnCount
        {
            get { return 0; }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // Passes the alias to queryState.CheckTableAlias, then always lists the table and
            // returns true.
            queryState.CheckTableAlias(Alias);

            queryState.Builder.Append(TableName).Append(" ").Append(Alias);
            return true;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {

            queryState.Builder.AppendFormat("({0}.{2} = {1}.{2} and ( (", PrimaryElement.Alias, Alias, KeywordDataAccess.GetKeyQueryPrefix(m_queryType, KeyQueryPrefix.IdName));
            bool first = true;
            foreach (QueryRecord record in m_records)
            {
                // Records after the first are separated by ') OR (', so each record forms its own
                // group.
                if (first)
                    first = false;
                else
                    queryState.Builder.Append(") OR (");

                QueryKeyword lastKey = null;
                foreach (QueryKeyword queryKey in record.Keywords)
                {
                    if (lastKey != null)
                    {
                        // Consecutive keywords of one type share a parenthesis, and a change of
                        // type closes it and opens a new one. For example, A1(Or), A2(And), B give
                        // '(A1 OR A2) AND (B', closed by the final ') ) )'.
                        bool effectsFullID = lastKey.Keyword.KeywordType.ID == queryKey.Keyword.KeywordType.ID;
                        
                        if (!effectsFullID) 
                        {
                            queryState.Builder.Append(")");
                        }
                        
                        switch (lastKey.Relation)
                        {
                            // AndNot is written as a plain AND.
                            case KeywordRelation.And:
                            case KeywordRelation.AndNot:
                                queryState.Builder.Append(" AND ");
                                break;
                            case KeywordRelation.Or:
                                queryState.Builder.Append(" OR ");
                                break;
                            default:
                                throw new InvalidOperationException("Unknown relation: " + lastKey.Relation.ToString());
                        }

                        if (!effectsFullID)
                            queryState.Builder.Append("(");
                    }

                    KeywordQueryElement.AppendQueryKeywordToFromClause(m_session, queryState, queryKey, Alias, m_keywordRecordType);

                    lastKey = queryKey;
                }
            }

            // Closes the last keyword group, the record list and the outer join condition.
            queryState.Builder.Append(") ) )");

            return true;
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
