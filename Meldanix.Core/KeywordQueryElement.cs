/*
 * Turns the conditions on one keyword type into SQL fragments for a generated query: a FROM entry
 * (a plain table entry or a LEFT OUTER JOIN), a WHERE predicate, and select, sort and group-by
 * columns. Callers add QueryKeyword values with AddValue, then the query generator asks for each
 * clause. Each clause method writes into queryState.Builder and registers positional parameters
 * with AddParameter in the same order as the '?' placeholders it writes. Table name, alias and
 * storage kind are derived lazily from the keyword type and its KeywordRecordType, and are cached
 * until contextChanged clears them. The static helpers are also called by RecordQueryElement to
 * write single keyword predicates against a key group table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Keywords;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    internal class KeywordQueryElement : QueryElementBase
    {
        /// <summary>
        /// When false, GetFromClause writes nothing for this element and JoinToPrimary is false.
        /// </summary>
        private bool m_primary;
        /// <summary>
        /// Marks the keyword as shown in the result: it adds select columns, forces an outer join
        /// in the FROM clause, and makes GetWhereClause write nothing.
        /// </summary>
        private bool m_displayKey;
        private KeywordType m_keywordType;
        private Session m_session;
        private string m_tableName;
        private string m_alias;
        private KeywordRecordType m_recordType;
        /// <summary>
        /// Records that the record type lookup already ran for the current context, so a null
        /// result is kept instead of being looked up again on every read.
        /// </summary>
        private bool m_recordTypeGottenSinceContextChange;
        /// <summary>
        /// Null means not yet computed for the current context; see IsStandalone.
        /// </summary>
        private bool? m_isStandalone;
        /// <summary>
        /// Set by ForceKeywordRecordType; while true, contextChanged keeps m_recordType. Nothing in
        /// this class clears it, and MemberwiseClone copies it to clones.
        /// </summary>
        private bool m_forceStorage;
        private KeyQueryType m_queryType;
        /// <summary>
        /// Embedded in the SQL alias of a grouped display column, e.g. alias kg7 with count 3 gives
        /// kg7_3_VALUE, so repeated uses of one group get distinct column names.
        /// </summary>
        private long m_recordUsageCount;
        private List<QueryKeyword> m_queryKeys = new List<QueryKeyword>();

        /// <summary>
        /// The query type must match every QueryKeyword added later, because AddValue checks it; a
        /// null type or session is rejected by Guard.
        /// </summary>
        public KeywordQueryElement(
            KeyQueryType queryType,
            KeywordType type,
            bool primary,
            bool display,
            Session session)
        {
            Guard.VerifyArgumentNotNull(type, "type");
            Guard.VerifyArgumentNotNull(session, "session");

            m_queryType = queryType;
            m_keywordType = type;
            m_primary = primary;
            m_displayKey = display;
            m_session = session;
        }

        /// <summary>
        /// Returns the most recently added keyword, or null when no value was added yet.
        /// </summary>
        public QueryKeyword LastQueryKeyword
        {
            get
            {
                if (m_queryKeys.Count > 0)
                    return m_queryKeys[m_queryKeys.Count - 1];

                return null;
            }
        }

        public KeywordType Type
        {
            get { return m_keywordType; }
        }

        public bool PrimaryTable
        {
            get { return m_primary; }
            set { m_primary = value; }
        }

        /// <summary>
        /// Accepts a key only if both its query type and its keyword type ID match this element;
        /// otherwise it throws ArgumentException and the list is unchanged. Duplicates are not
        /// checked. Order matters, because each key's Relation joins it to the next key in
        /// GetWhereClause.
        /// </summary>
        public void AddValue(QueryKeyword queryKey)
        {
            if (m_queryType != queryKey.QueryType)
                throw new ArgumentException(string.Format("QueryKeyword of queryType '{0}' being added to KeywordQueryElement of queryType '{1}'", queryKey.QueryType.ToString(), m_queryType.ToString()));
            if (queryKey.Keyword.KeywordType.ID != m_keywordType.ID)
                throw new ArgumentException("Query keyword must be of type " + m_keywordType.ID.ToString());

            m_queryKeys.Add(queryKey);
        }

        public override string ToString()
        {
            if (m_keywordType != null)
                return string.Format("type={0}, display={1}, primary={2}", m_keywordType.ToString(), m_displayKey.ToString(), m_primary.ToString());
            return base.ToString();
        }

        /// <summary>
        /// Pins the record type so that contextChanged keeps it; the cached alias, table name and
        /// standalone flag are still reset on each context change.
        /// </summary>
        public void ForceKeywordRecordType(KeywordRecordType type)
        {
            m_recordType = type;
            m_forceStorage = true;
        }

        /// <summary>
        /// Clears the values derived from the context so that each is recomputed on its next read.
        /// </summary>
        protected override void contextChanged()
        {
            m_alias = null;
            m_isStandalone = null;
            m_tableName = null;
            if (!m_forceStorage)
            {
                m_recordType = null;
                m_recordTypeGottenSinceContextChange = false;
            }
        }

        public KeywordRecordType KeywordRecordType
        {
            get
            {
                // Looks up the record type for this keyword type once per context. With no Context
                // the result stays null, but the flag still stops further lookups until the next
                // context change.
                if (m_recordType == null && !m_recordTypeGottenSinceContextChange)
                {
                    if (Context != null)
                        m_recordType = KeywordRecordType.GetKeywordRecordTypeForKeywordType(Context, m_keywordType.ID);
                    m_recordTypeGottenSinceContextChange = true;
                }
                return m_recordType;
            }
        }

        public long RecordUsageCount
        {
            get { return m_recordUsageCount; }
            set { m_recordUsageCount = value; }
        }

        /// <summary>
        /// True when the keyword has no record type or a record type with ID 0. Such keywords use
        /// their own data table and 'kt'/'ki' aliases rather than a key group table.
        /// </summary>
        private bool IsStandalone
        {
            get
            {
                if (m_isStandalone == null)
                {
                    // Starts as true, so a missing record type counts as standalone.
                    m_isStandalone = true;

                    KeywordRecordType type = this.KeywordRecordType;
                    if (type != null)
                        m_isStandalone = type.ID == 0;
                }
                return (bool)m_isStandalone;
            }
        }

        /// <summary>
        /// True when any added key uses IsNull. Such an element is written as an outer join, so
        /// that rows lacking the keyword can still match.
        /// </summary>
        private bool UsesIsNull
        {
            get
            {
                foreach (QueryKeyword queryKey in m_queryKeys)
                {
                    if (queryKey.Operator == KeywordOperator.IsNull)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Makes a shallow copy with a fresh key list. Adding values to the clone leaves the
        /// original untouched, but both share the same QueryKeyword objects.
        /// </summary>
        public override object Clone()
        {
            KeywordQueryElement retVal = MemberwiseClone() as KeywordQueryElement;

            retVal.m_queryKeys = new List<QueryKeyword>();
            retVal.m_queryKeys.AddRange(m_queryKeys);

            return retVal;
        }

        /// <summary>
        /// Returns false when the display item is this element's own keyword type, or when this
        /// element is grouped and its record type contains that keyword type; otherwise true.
        /// </summary>
        public override bool IsPrimaryDisplay(QueryDisplayItem displayItem)
        {
            if (this.Type.ID == displayItem.KeywordType.ID)
            {
                return false;
            }
            // If this element is joining to its own KeywordRecordType, then it is likely DefaultUserGroups and should 
            // not list on any other element because it is possible others will filter out the query key.
            if (!IsStandalone && this.KeywordRecordType.KeywordTypes.Find(displayItem.KeywordType.ID) != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds and caches an alias from an 'f' prefix for document queries, a kind marker, an ID
        /// and an optional '_Tag' suffix. For example, a grouped keyword with record type 7 in a
        /// document query with Tag 'a' gives 'fkg7_a'. A standalone CharacterKind keyword with type
        /// ID 42 and no tag gives 'kt42', and any other standalone data type gives 'ki42'.
        /// </summary>
        public override string Alias
        {
            get
            {
                string prefix = string.Empty;
                if (m_queryType == KeyQueryType.Document)
                    prefix = "f";

                if (string.IsNullOrEmpty(m_alias))
                {
                    if (!this.IsStandalone)
                    {
                        m_alias = prefix + "kg" + this.KeywordRecordType.ID.ToString();
                        if (!string.IsNullOrEmpty(Tag))
                            m_alias = m_alias + "_" + Tag;
                    }
                    else if (m_keywordType.DataType == KeywordDataType.CharacterKind)
                    {
                        m_alias = prefix + "kt" + m_keywordType.ID.ToString();
                        if (!string.IsNullOrEmpty(Tag))
                            m_alias = m_alias + "_" + Tag;
                    }
                    else
                    {
                        m_alias = prefix + "ki" + m_keywordType.ID.ToString();
                        if (!string.IsNullOrEmpty(Tag))
                            m_alias = m_alias + "_" + Tag;
                    }
                }
                return m_alias;
            }
        }

        /// <summary>
        /// Grouped keywords use the multi-instance or single-instance group table prefix plus the
        /// record type ID. Standalone keywords use the keyword type's own data table. Both are in
        /// the dranerel schema.
        /// </summary>
        public override string TableName
        {
            get
            {
                // Cached until contextChanged. For example, a multiple instance record type 7
                // gives 'dranerel.' plus the MikgTable prefix for this query type plus '7'.
                if (string.IsNullOrEmpty(m_tableName))
                {
                    if (!this.IsStandalone)
                    {
                        KeywordRecordType type = this.KeywordRecordType;
                        string prefix;
                        if (type.Type == KeywordStorageType.MultipleInstanceRecord)
                            prefix = KeywordDataAccess.GetKeyQueryPrefix(m_queryType, KeyQueryPrefix.MikgTable);
                        else
                            prefix = KeywordDataAccess.GetKeyQueryPrefix(m_queryType, KeyQueryPrefix.SikgTable);

                        m_tableName = "dranerel." + prefix + type.ID.ToString();
                    }
                    else
                        m_tableName = "dranerel." + m_keywordType.GetDataTableName(m_queryType);
                }
                return m_tableName;
            }
        }

        /// <summary>
        /// Only a primary element that displays its value or tests IsNull counts as joined to the
        /// primary element; these are exactly the cases GetFromClause writes as LEFT OUTER JOIN.
        /// </summary>
        public override bool JoinToPrimary
        {
            get
            {
                return (m_displayKey || UsesIsNull) && m_primary;
            }
        }

        /// <summary>
        /// A display keyword contributes one value column, and MoneyKind adds a second currency
        /// format column. This matches the indexes 0 and 1 accepted by
        /// handleSortAndGroupByClauseColumns.
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                if (m_displayKey)
                {
                    if (m_keywordType.DataType == KeywordDataType.MoneyKind)
                        return 2;
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Select uses the same column text as group-by, with an SQL alias added.
        /// </summary>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            return handleSortAndGroupByClauseColumns(true, queryState, desc, index);
        }

        /// <summary>
        /// Returns 1, the value column, when this element displays the requested keyword type; 0
        /// means this element doesn't supply that item.
        /// </summary>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            if (m_displayKey && item.Type == DisplayItemTokenType.Keyword && item.KeywordType.ID == m_keywordType.ID)
                return 1;
            return 0;
        }

        /// <summary>
        /// Only a primary element writes a FROM entry, and only if queryState still accepts its
        /// alias; false means nothing was written. Display or IsNull elements become LEFT OUTER
        /// JOINs on the ID column. Otherwise, when keys are present, the table is listed plainly
        /// and its join condition is written later by GetWhereClause.
        /// </summary>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            if (m_primary)
            {
                string alias = this.Alias;
                if (!queryState.CanAddAlias(alias))
                    return false;

                string idName = KeywordDataAccess.GetKeyQueryPrefix(m_queryType, KeyQueryPrefix.IdName);
                string charXTable = KeywordDataAccess.GetKeyQueryPrefix(m_queryType, KeyQueryPrefix.CharXTable);

                if (m_displayKey || this.UsesIsNull)
                {
                    if (!this.IsStandalone)
                    {
                        queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({2}.{3} = {1}.{3})", TableName, alias, PrimaryElement.Alias, idName);
                        return true;
                    }
                    else if (m_keywordType.DataType == KeywordDataType.CharacterKind || m_keywordType.DataType == KeywordDataType.CaseSensitiveCharacterKind)
                    {
                        // Standalone character keywords reach their value table through the
                        // character cross table: the primary ID joins the cross table, and the
                        // cross table's keywordnum joins the value table. For example, type 42
                        // with Tag 'a' gives the cross table alias ojkxi42_a.
                        queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.{6}{0} ojkxi{0}_{1} ON ({2}.{5} = ojkxi{0}_{1}.{5}) LEFT OUTER JOIN {3} {4} ON (ojkxi{0}_{1}.keywordnum = {4}.keywordnum)",
                            m_keywordType.ID, Tag, PrimaryElement.Alias, TableName, alias, idName, charXTable);
                        return true;
                    }
                    else
                    {
                        queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({2}.{3} = {1}.{3})", TableName, alias, PrimaryElement.Alias, idName);
                        return true;
                    }
                }
                else if (m_queryKeys.Count > 0)
                {
                    // Grouped keywords and non-character standalone keywords are listed with their
                    // alias alone.
                    if (!this.IsStandalone || (m_keywordType.DataType != KeywordDataType.CharacterKind && m_keywordType.DataType != KeywordDataType.CaseSensitiveCharacterKind))
                    {
                        queryState.Builder.AppendFormat("{0} {1}", TableName, alias);
                        return true;
                    }
                    else if (!string.IsNullOrEmpty(Tag))
                    {
                        // Standalone character keywords also list the cross table, aliased
                        // kxi<typeID> with _Tag added when tagged. GetWhereClause refers to these
                        // same aliases.
                        queryState.Builder.AppendFormat("dranerel.{4}{0} kxi{0}_{1}, {2} {3}", m_keywordType.ID, Tag, TableName, alias, charXTable);
                        return true;
                    }
                    else
                    {
                        queryState.Builder.AppendFormat("dranerel.{3}{0} kxi{0}, {1} {2}", m_keywordType.ID, TableName, alias, charXTable);
                        return true;
                    }
                }
            }
            // A non-primary element, or a primary one with no display, no IsNull and no keys,
            // contributes nothing.
            return false;
        }

        /// <summary>
        /// Writes the join condition, unless the element was already outer-joined, followed by the
        /// parenthesised chain of key predicates. Display elements and elements with no keys write
        /// nothing and return false.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            if (m_displayKey || m_queryKeys.Count == 0)
                return false;

            if (!this.UsesIsNull)
            {
                string idName = KeywordDataAccess.GetKeyQueryPrefix(m_queryType, KeyQueryPrefix.IdName);
                string primaryKeyword = idName;
                // False only for standalone character keywords, which join through the kxi cross
                // table instead.
                bool joinCondition = !this.IsStandalone || (m_keywordType.DataType != KeywordDataType.CharacterKind && m_keywordType.DataType != KeywordDataType.CaseSensitiveCharacterKind);
                // When the primary table name contains workitemlc, its side of the join uses
                // contentnum instead of the ID column.
                if (this.PrimaryElement.TableName.Contains("workitemlc"))
                {
                    primaryKeyword = "contentnum";
                }
                if (joinCondition)
                {
                    // For example, primary alias 'p' and alias 'ki42' write '(p.<id> = ki42.<id>)
                    // AND (', with the column name taken from KeyQueryPrefix.IdName.
                    queryState.Builder.AppendFormat("({0}.{2} = {1}.{3}) AND (", PrimaryElement.Alias, Alias, primaryKeyword, idName);
                    // For key record data tables, rows are also tied by recordnum to the matching
                    // display alias when that alias is already in the query; e.g. alias 'kg7_a'
                    // looks for 'kg7_disp'.
                    if (this.TableName.Contains("keyrecorddata"))
                    {
                        string displayKeywordAlias = Alias.Substring(0, Alias.IndexOf("_")) + "_disp";
                        if (queryState.ContainsAlias(displayKeywordAlias))
                        {
                            queryState.Builder.AppendFormat("{0}.{2} = {1}.{2}) AND (", Alias, displayKeywordAlias, "recordnum");
                        }
                    }
                }
                else
                {
                    // Joins the primary ID through the kxi cross table listed by GetFromClause to
                    // this element's keywordnum.
                    if (!string.IsNullOrEmpty(Tag))
                        queryState.Builder.AppendFormat("({0}.{4} = kxi{1}_{2}.{5} AND kxi{1}_{2}.keywordnum = {3}.keywordnum) AND (", PrimaryElement.Alias, m_keywordType.ID, Tag, Alias, primaryKeyword, idName);
                    else
                        queryState.Builder.AppendFormat("({0}.{3} = kxi{1}.{4} AND kxi{1}.keywordnum = {2}.keywordnum) AND (", PrimaryElement.Alias, m_keywordType.ID, Alias, primaryKeyword, idName);
                }
            }
            else
                queryState.Builder.Append("(");

            // With IsNull, no join condition is written here, because GetFromClause already wrote
            // the element as a LEFT OUTER JOIN.
            QueryKeyword lastKey = null;
            // Each key's Relation decides the connector placed before the following key, and the
            // last key's Relation is not used. For example, keys A(Or), B(And), C give 'A OR B AND
            // C', which is left to SQL precedence.
            foreach (QueryKeyword queryKey in m_queryKeys)
            {
                if (lastKey != null)
                {
                    if (lastKey.Relation == KeywordRelation.Or)
                        queryState.Builder.Append(" OR ");
                    else
                        queryState.Builder.Append(" AND ");
                }

                AppendQueryKeywordToFromClause(m_session, queryState, queryKey, Alias, this.KeywordRecordType);

                lastKey = queryKey;
            }

            // Closes the parenthesis opened after the join condition, or the one opened by the
            // IsNull branch.
            queryState.Builder.Append(")");

            return true;
        }

        public override bool GetGroupByClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            return handleSortAndGroupByClauseColumns(false, queryState, desc, index);
        }

        /// <summary>
        /// Shared by select and group-by; sqlAlias adds an AS name only for the select list. Index
        /// 0 is the value column, and index 1 is the currency format column of MoneyKind. Any other
        /// index, or index 1 for a non-money type, throws. Non-display elements write nothing and
        /// return false.
        /// </summary>
        private bool handleSortAndGroupByClauseColumns(bool sqlAlias, QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (m_displayKey)
            {
                if (index != 0 && index != 1)
                    throw new ArgumentException("Invalid column index specified.");

                if (index == 0)
                {
                    if (!this.IsStandalone)
                    {
                        // Grouped keywords read the column named by the keyword type for key group
                        // tables.
                        queryState.Builder.AppendFormat("{0}.{1}", Alias, m_keywordType.GetKeyGroupSelectColumnName());
                        if (sqlAlias)
                        {
                            queryState.Builder.AppendFormat(" AS {0}_{1}_VALUE", Alias, m_recordUsageCount);
                        }
                        return true;
                    }
                    else if(m_keywordType.IsSynonym)
                    { 
                        // Synonym keywords select the keyword number instead of the text value;
                        // e.g. alias 'ki42' gives 'ki42.keywordnum AS ki42VALUE'.
                        queryState.Builder.AppendFormat("{0}.keywordnum", Alias);
                        if (sqlAlias)
                        {
                            queryState.Builder.AppendFormat(" AS {0}VALUE", Alias);
                        }
                        return true;
                    }
                    else
                    {
                        queryState.Builder.AppendFormat("{0}.{1}", Alias, ComputeSelectColumnName(m_keywordType));
                        if (sqlAlias)
                        {
                            queryState.Builder.AppendFormat(" AS {0}VALUE", Alias);
                        }
                        return true;
                    }
                }
                else if (index == 1 && m_keywordType.DataType == KeywordDataType.MoneyKind)
                {
                    // The grouped currency column is cf<typeID> and gets no AS name. The
                    // standalone column currencyformatnum is aliased as cf<typeID> in the select
                    // list.
                    if (!this.IsStandalone)
                        queryState.Builder.AppendFormat("{0}.cf{1}", Alias, m_keywordType.ID);
                    else
                    {
                        queryState.Builder.AppendFormat("{0}.currencyformatnum", Alias);
                        if (sqlAlias)
                            queryState.Builder.AppendFormat(" AS cf{0}", m_keywordType.ID);
                    }
                    return true;
                }
                else
                    throw new ArgumentException("Invalid column index specified for keyword data type.");
            }

            return false;
        }

        /// <summary>
        /// Writes one predicate for a single key against the given alias and binds its parameters;
        /// In and NotIn go to the subquery form. Key group tables, with a record type ID above 0,
        /// compare column kg&lt;typeID&gt; and currency column cf&lt;typeID&gt;. Standalone tables
        /// compare the data-type column and currencyformatnum.
        /// </summary>
        internal static void AppendQueryKeywordToFromClause(Session session, QueryGeneratorState queryState, QueryKeyword queryKey, string alias, KeywordRecordType recordType)
        {
            if (queryKey.Operator == KeywordOperator.In || queryKey.Operator == KeywordOperator.NotIn)
            {
                AppendQueryKeywordColumnToFromClause(session, queryState, queryKey, alias, recordType);
                return;
            }

            // A money value with a currency format is wrapped in parentheses so that the value
            // test and the currency format test stay together; the closing parenthesis follows the
            // currency condition.
            if (queryKey.Keyword.DataType == KeywordDataType.MoneyKind && queryKey.Keyword.CurrencyFormat != null && queryKey.Operator != KeywordOperator.IsNull)
                queryState.Builder.Append("(");

            string wildcardValue = null;
            string escape = null;
            string compareOperator = queryKey.OperatorString;
            bool rightTrimRequired = false;
            // Wildcard translation applies only to alphanumeric types with a value operator. For
            // encrypted types the value is not converted, so '*' and '?' are not turned into a
            // pattern.
            if (queryKey.Operator != KeywordOperator.IsNull && queryKey.Operator != KeywordOperator.IsNotNull && queryKey.Keyword.KeywordType.IsAlphanumericKind)
            {
                string keywordValue = queryKey.Keyword.GetValue<string>(KeywordEncryption.PreEncrypted);

                if (!queryKey.Keyword.KeywordType.IsEncrypted)
                {
                    // When the value contains "*" or "?", it becomes a LIKE pattern plus an
                    // optional escape character. Operators other than IsLike and Equals become NOT LIKE.
                    if (keywordValue.Contains("*") || keywordValue.Contains("?"))
                    {
                        // The database properties decide how the '*' and '?' pattern becomes a
                        // LIKE pattern and an escape character.
                        DatabaseProperties databaseProperties = OnBaseDatabase.GetOnBaseDatabaseProperties(session.DataSourceName);
                        DBUtils.GetLikeClauseFragments(databaseProperties, keywordValue, DBUtils.LikeClauseOptions.EscapeNothing, out wildcardValue, out escape);

                        if (queryKey.Operator == KeywordOperator.IsLike || queryKey.Operator == KeywordOperator.Equals)
                            compareOperator = "LIKE";
                        else
                            compareOperator = "NOT LIKE";

                        // Asks DBUtils whether this pattern needs the column right-trimmed; if so,
                        // the column is wrapped in RTRIM below.
                        rightTrimRequired = DBUtils.IsRightTrimNeeded(databaseProperties, keywordValue);
                    }
                }
            }
            bool supportsCurrencyFormat = (queryKey.Keyword.DataType == KeywordDataType.MoneyKind && queryKey.Keyword.CurrencyFormat != null);
            // A record type ID above 0 means the value lives in a key group table.
            if (recordType != null && recordType.ID > 0)
            {
                string columnName = ComputeKeyGroupWhereColumnName(queryKey.Keyword.KeywordType);

                if (rightTrimRequired)
                    queryState.Builder.AppendFormat("RTRIM({0}.{1}) {2}", alias, columnName, compareOperator);
                else
                    queryState.Builder.AppendFormat("{0}.{1} {2}", alias, columnName, compareOperator);

                if (queryKey.Operator != KeywordOperator.IsNull)
                {
                    // The '?' placeholder is written before its parameter is added, keeping
                    // placeholder order and parameter order aligned; IsNull needs no value.
                    queryState.Builder.Append(" ?");
                    addKeywordValue(queryState, queryKey.Keyword, wildcardValue, escape);
                    if (supportsCurrencyFormat)
                    {
                        // Closes the parenthesis opened for money values with a currency format.
                        queryState.Builder.AppendFormat(" AND {0}.cf{1} = ?)", alias, queryKey.Keyword.KeywordType.ID);
                        queryState.AddParameter(DataType.IntegerType, queryKey.Keyword.CurrencyFormatID);
                    }
                }
            }
            else
            {
                string columnName = ComputeWhereColumnName(queryKey.Keyword.KeywordType);

                if (rightTrimRequired)
                    queryState.Builder.AppendFormat("RTRIM({0}.{1}) {2}", alias, columnName, compareOperator);
                else if (queryKey.KeywordType.IsSynonym && queryKey.Operator == KeywordOperator.Equals)
                {
                    // A synonym compared with Equals uses the keyword number when the keyword has
                    // one or the synonym lookup finds it; otherwise it falls back to comparing the
                    // value column.
                    long? synonymID = queryKey.Keyword.KeywordNum;

                    if (!synonymID.HasValue && !queryKey.KeywordType.SynonymLookup.TryGetKeywordNum(queryKey.Keyword.GetValue<string>(KeywordEncryption.PreEncrypted), false, ref synonymID))
                    {
                        queryState.Builder.AppendFormat("{0}.{1} {2}", alias, columnName, compareOperator);
                    }
                    else 
                    {
                        // Value exists, just use the underlying primary key value.
                        queryState.Builder.AppendFormat("{0}.keywordnum {1} ?", alias, queryKey.OperatorString);
                        queryState.AddParameter(DataType.IntegerType, synonymID.Value);  
                        // Returns early, because the keyword number parameter completes the
                        // predicate and no value parameter is bound.
                        return;
                    }

                }
                else
                {
                    queryState.Builder.AppendFormat("{0}.{1} {2}", alias, columnName, compareOperator);
                }

                if (queryKey.Operator != KeywordOperator.IsNull)
                {
                    queryState.Builder.Append(" ?");
                    addKeywordValue(queryState, queryKey.Keyword, wildcardValue, escape);
                    if (supportsCurrencyFormat)
                    {
                        queryState.Builder.AppendFormat(" AND {0}.currencyformatnum = ?)", alias);
                        queryState.AddParameter(DataType.IntegerType, queryKey.Keyword.CurrencyFormatID);
                    }
                }
            }
        }

        /// <summary>
        /// Writes 'alias.column IN (subquery)', or NOT IN, with the key's SubQueryString inlined;
        /// no parameters are added. Throws InvalidOperationException for any other operator or an
        /// empty subquery. The column is chosen by the same key group or standalone rule as
        /// AppendQueryKeywordToFromClause.
        /// </summary>
        internal static void AppendQueryKeywordColumnToFromClause(Session session, QueryGeneratorState queryState, QueryKeyword queryKey, string alias, KeywordRecordType recordType)
        {
            if (queryKey.Operator != KeywordOperator.In && queryKey.Operator != KeywordOperator.NotIn)
            {
                throw new InvalidOperationException("Invalid keyword operator for subquery");
            }
            if (string.IsNullOrEmpty(queryKey.SubQueryString))
            {
                throw new InvalidOperationException("Subquery cannot be null for IN and NOT IN operations");
            }
            if (recordType != null && recordType.ID > 0)
            {
                string columnName = ComputeKeyGroupWhereColumnName(queryKey.Keyword.KeywordType);
                queryState.Builder.AppendFormat("{0}.{1} {2} ({3})", alias, columnName, queryKey.OperatorString, queryKey.SubQueryString);
            }
            else
            {
                string columnName = ComputeWhereColumnName(queryKey.Keyword.KeywordType);
                queryState.Builder.AppendFormat("{0}.{1} {2} ({3})", alias, columnName, queryKey.OperatorString, queryKey.SubQueryString);
            }
        }

        internal static string ComputeWhereColumnName(KeywordType keywordType)
        {
            // Case-sensitive types are compared on keyvaluechar, not on the keyvaluecharcs column
            // they are selected from; all other types use their select column.
            switch (keywordType.DataType)
            {
                case KeywordDataType.CaseSensitiveCharacterKind:
                case KeywordDataType.CaseSensitiveAlphaKind:
                    return "keyvaluechar";
                default:
                    return ComputeSelectColumnName(keywordType);
            }
        }

        internal static string ComputeKeyGroupWhereColumnName(KeywordType keywordType)
        {
            // For example, type ID 15 gives kg15, that keyword's column in a key group table.
            return "kg" + keywordType.ID.ToString();
        }

        internal static string ComputeSelectColumnName(KeywordType keywordType)
        {
            // Maps the data type to its value column in a standalone table; a data type not listed
            // gives an empty string.
            switch (keywordType.DataType)
            {
                case KeywordDataType.NumericKind:
                    return "keyvaluebig";
                case KeywordDataType.MoneyKind:
                case KeywordDataType.ExternalMoney:
                    return "keyvaluecurr";
                case KeywordDataType.DateKind:
                    return "keyvaluedate";
                case KeywordDataType.FloatingPointKind:
                    return "keyvaluefloat";
                case KeywordDataType.ShortCharacterKind:
                    return "keyvaluesmall";
                case KeywordDataType.TimeKind:
                    return "keyvaluetod";
                case KeywordDataType.AlphaKind:
                case KeywordDataType.CharacterKind:
                    return "keyvaluechar";
                case KeywordDataType.CaseSensitiveAlphaKind:
                case KeywordDataType.CaseSensitiveCharacterKind:
                    return "keyvaluecharcs";
                default:
                    return "";
            }
        }

        private static void addKeywordValue(QueryGeneratorState queryState, Keyword keyword, string searchValue, string escape)
        {
            // Binds the key's value as one parameter typed by its data type. A non-null
            // searchValue means the operator became LIKE, so the pattern is bound instead.
            if (searchValue != null)
            {
                addWildcardKeywordValue(queryState, keyword, searchValue, escape);
                return;
            }

            switch (keyword.DataType)
            {
                case KeywordDataType.MoneyKind:
                case KeywordDataType.ExternalMoney:
                case KeywordDataType.NumericKind:
                    // Money and numeric values bind as decimal, and short character values bind as
                    // an integer read as long.
                    queryState.AddParameter(DataType.DecimalType, keyword.GetValue<decimal>());
                    break;
                case KeywordDataType.FloatingPointKind:
                    queryState.AddParameter(DataType.DoubleType, keyword.GetValue<double>());
                    break;
                case KeywordDataType.ShortCharacterKind:
                    queryState.AddParameter(DataType.IntegerType, keyword.GetValue<long>());
                    break;
                case KeywordDataType.DateKind:
                case KeywordDataType.TimeKind:
                    queryState.AddParameter(DataType.DateTimeType, keyword.GetValue<DateTime>());
                    break;
                case KeywordDataType.AlphaKind:
                case KeywordDataType.CharacterKind:
                    // Types that support case-sensitive searching bind the pre-encrypted string;
                    // others bind the default string value.
                    if (keyword.KeywordType.SupportsCaseSensitiveSearching)
                    {
                        queryState.AddParameter(DataType.CharType, keyword.GetValue<string>(KeywordEncryption.PreEncrypted));
                    }
                    else
                    {
                        queryState.AddParameter(DataType.CharType, keyword.GetValue<string>());
                    }
                    break;
                case KeywordDataType.CaseSensitiveAlphaKind:
                case KeywordDataType.CaseSensitiveCharacterKind:
                    queryState.AddParameter(DataType.CharType, keyword.GetValue<string>());
                    break;
                default:
                    // Any other data type binds its pre-encrypted string.
                    queryState.AddParameter(DataType.CharType, keyword.GetValue<string>(KeywordEncryption.PreEncrypted));
                    break;
            }
        }

        /// <summary>
        /// Binds the LIKE pattern as VarChar. Alpha and Character patterns are upper-cased unless
        /// the type supports case-sensitive searching, the case-sensitive kinds are upper-cased,
        /// and other types pass unchanged. When an escape character exists, ' escape ?' follows the
        /// pattern placeholder the caller already wrote, and the escape character is bound second.
        /// </summary>
        private static void addWildcardKeywordValue(QueryGeneratorState queryState, Keyword keyword, string searchValue, string escape)
        {
            string escapedSearchValue = string.Empty;
            switch (keyword.DataType)
            {
                case KeywordDataType.AlphaKind:
                case KeywordDataType.CharacterKind:
                    if (keyword.KeywordType.SupportsCaseSensitiveSearching)
                        escapedSearchValue = searchValue;
                    else
                        escapedSearchValue = searchValue.ToUpper();
                    break;
                case KeywordDataType.CaseSensitiveAlphaKind:
                case KeywordDataType.CaseSensitiveCharacterKind:
                    escapedSearchValue = searchValue.ToUpper(); ;
                    break;
                default:
                    escapedSearchValue = searchValue;
                    break;
            }

            queryState.AddParameter(DataType.VarCharType, escapedSearchValue);
            if (!string.IsNullOrEmpty(escape))
            {
                queryState.Builder.Append(" escape ?");
                queryState.AddParameter(DataType.CharType, escape);
            }
        }


    }
}
