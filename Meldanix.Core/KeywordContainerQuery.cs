using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Used by both <see cref="DocumentQuery"/> and <see cref="WorkflowQuery"/> as a common base to share common functionality.
    /// </summary>
    public abstract class KeywordContainerQuery<TqueryState, Tresults> : SortableQuery<TqueryState, Tresults>
        where TqueryState : QueryState, new()
        where Tresults : DataObjectResultsSkeleton

    {
        /// <summary>
        /// Tells queries which kind of keyword query they build; every query keyword and record
        /// added must carry this same type or the add throws.
        /// </summary>
        internal abstract KeyQueryType KeywordQueryType { get; }

        protected KeywordContainerQuery(Session session) : base(session)
        {
        }

        /// <summary>
        /// Live list owned by the state, so callers that change it change the query directly.
        /// </summary>
        public List<QueryRecord> QueryRecords
        {
            get
            {
                return State.QueryRecords;
            }
        }

        public List<QueryKeyword> QueryKeywords
        {
            get
            {
                return State.QueryKeywords;
            }
        }

        public IQueryElement WorkflowQueryElement
        {
            get
            {
                return State.WorkflowQueryElement;
            }
            set
            {
                this.State.WorkflowQueryElement = value;
            }
        }

        /// <summary>
        /// Replaces any primary element set before; only one is kept.
        /// </summary>
        public void SetItemDataQueryElement(IItemDataQueryElement element)
        {
            this.State.PrimaryElement = element;
        }

        /// <summary>
        /// Elements are appended in order and never deduplicated, so adding the same element twice
        /// keeps both.
        /// </summary>
        public void AddQueryElement(CustomQueryElementBase element)
        {
            this.State.CustomElements.Add(element);
        }

        public void SetMaxResults(int maxResults)
        {
            this.State.MaxResults = maxResults;
        }

        /// <summary>
        /// Indicate that the query MUST include a keyword of the given type.
        /// </summary>
        /// <param name="keywordType"></param>
        public virtual void RequireKeywordType(KeywordType keywordType)
        {
            // Works on the state's set in place, so the requirement stays until the state is
            // cleared.
            ISet<KeywordType> required = this.State.RequiredKeywordTypes;
            // A set already ignores duplicates; the check only makes repeated calls plainly
            // harmless.
            if (!required.Contains(keywordType))
            {
                required.Add(keywordType);
            }
        }

        /// <summary>
        /// Indicate that the query MUST include a keyword of the given type. 
        /// </summary>
        /// <param name="id">The ID of the keyword type.</param>
        public virtual void RequireKeywordType(long id)
        {
            // Unknown IDs throw ArgumentException instead of returning false, unlike blank values.
            KeywordType keyType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(id);
            if (keyType == null)
            {
                throw new ArgumentException(string.Format("Invalid keyword type ID ({0}) specified", id), nameof(id));
            }
            RequireKeywordType(keyType);
        }

        /// <summary>
        /// Indicate that the query MUST include a keyword of the given type. 
        /// </summary>
        /// <param name="name">The name of the keyword type.</param>
        public virtual void RequireKeywordType(string name)
        {
            KeywordType keyType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(name);
            if (keyType == null)
            {
                throw new ArgumentException(string.Format("Invalid keyword type name ({0}) specified", name), nameof(name));
            }
            RequireKeywordType(keyType);
        }

        /// <summary>
        /// Internal path for a prebuilt query keyword; it gets the same type, blank and duplicate
        /// checks as the public overloads.
        /// </summary>
        internal bool AddKeyword(QueryKeyword key)
        {
            return addQueryKeywordToCollection(key);
        }

        /// <summary>
        /// Adds a keyword to the query using the default search operator and relationship.
        /// </summary>
        /// <param name="key">The keyword to query for.</param>
        /// <returns>True if the keyword was added to the query, otherwise false.</returns>
        public bool AddKeyword(Keyword key)
        {
            // None for both operator and relation leaves the choice of defaults to query
            // generation.
            return AddKeyword(key, KeywordOperator.None, KeywordRelation.None);
        }

        /// <summary>
        /// Adds a keyword to the query using the specified search operator and relationship.
        /// </summary>
        /// <param name="key">The keyword to query for.</param>
        /// <param name="op">The search operator to apply to the query for this keyword.</param>
        /// <param name="relation">The relationship this keyword has to other keywords in the query.</param>
        /// <returns>True if the keyword was added to the query, otherwise false.</returns>
        public bool AddKeyword(Keyword key, KeywordOperator op, KeywordRelation relation)
        {
            return addKeywordRelation(key, op, relation);
        }

        /// <summary>
        /// Adds a keyword to the query using the specified keyword type ID using the default search operator and relationship.
        /// </summary>
        /// <typeparam name="T">The type of value represented by the keyword.</typeparam>
        /// <param name="id">The ID of the keyword type.</param>
        /// <param name="value">The value to query for.</param>
        /// <returns>True if the keyword was added to the query, otherwise false.</returns>
        public bool AddKeyword<T>(long id, T value)
        {
            // A currency format of 0 means none is applied, because only values above 0 are looked
            // up.
            return AddKeyword(id, value, KeywordOperator.None, KeywordRelation.None, 0);
        }

        /// <summary>
        /// Adds a keyword to the query using the specified keyword type ID using the specified search operator and relationship.
        /// </summary>
        /// <typeparam name="T">The type of value represented by the keyword.</typeparam>
        /// <param name="id">The ID of the keyword type.</param>
        /// <param name="value">The value to query for.</param>
        /// <param name="op">The search operator to apply to the query for this keyword.</param>
        /// <param name="relation">The relationship this keyword has to other keywords in the query.</param>
        /// <returns>True if the keyword was added to the query, otherwise false.</returns>
        public bool AddKeyword<T>(long id, T value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(id, value, op, relation, 0);
        }

        /// <summary>
        /// Throws ArgumentException for an unknown type ID; a currency format above 0 is allowed
        /// only for non-specific currency types.
        /// </summary>
        public bool AddKeyword<T>(long id, T value, KeywordOperator op, KeywordRelation relation, long currencyFormat)
        {
            KeywordType keyType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(id);
            if (keyType == null)
            {
                throw new ArgumentException(string.Format("Invalid keyword type ID ({0}) specified", id), nameof(id));
            }
            return addKeywordRelation(keyType, value, op, relation, currencyFormat);
        }

        /// <summary>
        /// Adds a keyword to the query using the specified keyword type name using the default search operator and relationship.
        /// </summary>
        /// <typeparam name="T">The type of value represented by the keyword.</typeparam>
        /// <param name="name">The name of the keyword type.</param>
        /// <param name="value">The value to query for.</param>
        /// <returns>True if the keyword was added to the query, otherwise false.</returns>
        public bool AddKeyword<T>(string name, T value)
        {
            return AddKeyword(name, value, KeywordOperator.None, KeywordRelation.None, 0);
        }

        /// <summary>
        /// Adds a keyword to the query using the specified keyword type name using the specified search operator and relationship.
        /// </summary>
        /// <typeparam name="T">The type of value represented by the keyword.</typeparam>
        /// <param name="name">The name of the keyword type.</param>
        /// <param name="value">The value to query for.</param>
        /// <param name="op">The search operator to apply to the query for this keyword.</param>
        /// <param name="relation">The relationship this keyword has to other keywords in the query.</param>
        /// <returns>True if the keyword was added to the query, otherwise false.</returns>
        public bool AddKeyword<T>(string name, T value, KeywordOperator op, KeywordRelation relation)
        {
            return AddKeyword(name, value, op, relation, 0);
        }

        public bool AddKeyword<T>(string name, T value, KeywordOperator op, KeywordRelation relation, long currencyFormat)
        {
            // Unknown names throw the same way unknown IDs do.
            KeywordType keyType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(name);
            if (keyType == null)
            {
                throw new ArgumentException(string.Format("Invalid keyword type name ({0}) specified", name), nameof(name));
            }
            return addKeywordRelation(keyType, value, op, relation, currencyFormat);
        }

        /// <summary>
        /// Adds a record of keywords to the query.
        /// <para>A record of keywords consists of an arbitrary number of keywords that are applied
        /// together with their described relationship to each other.</para>
        /// <para>Multiple records can be joined together using AddKeywordRecord.</para>
        /// </summary>
        /// <param name="record">The keyword record to query for.</param>
        /// <returns>True if the keyword record was added to the query, otherwise false.</returns>
        public bool AddKeywordRecord(QueryRecord record)
        {
            // Records must come from the same session; IDs are compared ordinally, so IDs that
            // differ only in case do not match.
            if (string.Compare(record.Session.ID, Session.ID, StringComparison.Ordinal) != 0)
            {
                throw new InvalidOperationException("Sessions do not match.");
            }
            if (record.QueryType != KeywordQueryType)
            {
                throw new InvalidOperationException("Wrong Keyword Query Type");
            }

            // A record counts as blank only if every keyword is blank; an empty record is blank
            // too and is not added.
            bool allKeywordsBlank = true;
            foreach (QueryKeyword k in record.Keywords)
            {
                if (!k.Keyword.IsBlank)
                {
                    allKeywordsBlank = false;
                    break;
                }
            }

            if (allKeywordsBlank)
            {
                return false;
            }


            // Add the query record to the list of query records
            QueryRecord existingItem = null;
            // Finds the last record of a run sharing this keyword group and stops once the run
            // ends, so records of one group stay next to each other.
            foreach (QueryRecord rec in State.QueryRecords)
            {
                if (rec.KeywordGroup.ID == record.KeywordGroup.ID)
                {
                    existingItem = rec;
                }
                else if (existingItem != null)
                {
                    break;
                }
            }

            // Groups not yet present go to the end; otherwise the new record goes right after its
            // group's run, e.g. with groups [A, A, B], a new A lands at index 2, before B.
            if (existingItem == null)
            {
                State.QueryRecords.Add(record);
            }
            else
            {
                int index = State.QueryRecords.IndexOf(existingItem);
                State.QueryRecords.Insert(index + 1, record);
            }

            return true;
        }

        /// <summary>
        /// Adds a record of keywords to the query joined with the given relationship to the previous record.
        /// <para>A record of keywords consists of an arbitrary number of keywords that are applied
        /// together with their described relationship to each other.</para>
        /// <para>Multiple records can be joined together using AddKeywordRecord.</para>
        /// </summary>
        /// <param name="record">The keyword record to query for.</param>
        /// <param name="relation">The join relationship of this record to the previous.</param>
        /// <returns>True if the keyword record was added to the query, otherwise false.</returns>
        public bool AddKeywordRecord(QueryRecord record, KeywordRelation relation)
        {
            // The relation is written onto the caller's record object before the checks, so it
            // stays even when the add is refused.
            record.Relation = relation;
            return AddKeywordRecord(record);
        }

        /// <summary>
        /// Adds a keyword column comparison to the query using the specified keyword id, select clause, keyword column operator, and relationship.
        /// </summary>
        /// <param name="id">The keyword type ID.</param>
        /// <param name="selectClause">The select clause of the keyword comparison.</param>
        /// <param name="columnOp">The column operator of the keyword comparison.</param>
        /// <param name="relation">The relationship the keyword comparison has to other keywords in the query.</param>
        /// <returns></returns>
        public bool AddKeywordColumnComparison(long id, string selectClause, KeywordOperator columnOp, KeywordRelation relation)
        {
            // Same ID lookup as AddKeyword; the error message text says "name" although an ID was
            // passed.
            KeywordType keyType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(id);
            if (keyType == null)
            {
                throw new ArgumentException(string.Format("Invalid keyword type name ({0}) specified", id), nameof(id));
            }
            return addKeywordColumnRelation(keyType, selectClause, columnOp, relation);
        }

        /// <summary>
        /// Makes one AND-joined query record per source record of each requested record type,
        /// holding only requested, non-blank keywords; records left with no keywords are dropped.
        /// </summary>
        internal HashSet<QueryRecord> BuildQueryRecordsForKeywordRecordTypes(
            IKeywordContainer keywordContainer,
            HashSet<KeywordRecordType> requestedKeywordRecordTypes,
            KeywordTypeList requestedKeywordTypes)
        {
            var out_queryRecords = new HashSet<QueryRecord>();

            foreach (KeywordRecordType krt in requestedKeywordRecordTypes)
            {
                foreach (KeywordRecord sourceKeywordRecord in keywordContainer.GetKeywordRecordsOfType(krt))
                {
                    // Create the associated query record for this type.
                    QueryRecord queryRecord = new QueryRecord(this.Session, krt, this.KeywordQueryType);
                    // Every built record joins the previous one with AND.
                    queryRecord.Relation = KeywordRelation.And;

                    // Add only keywords in the requested keyword types that have values.
                    foreach (Keyword sourceKeyword in sourceKeywordRecord.Keywords)
                    {
                        if (requestedKeywordTypes.Contains(sourceKeyword.KeywordType) && !sourceKeyword.IsBlank)
                        {
                            queryRecord.AddKeyword(sourceKeyword);
                        }
                    }

                    if (queryRecord.Keywords.Count > 0)
                    {
                        out_queryRecords.Add(queryRecord);
                    }
                }
            }

            return out_queryRecords;
        }

        private bool addKeywordRelation(Keyword keyword, KeywordOperator op, KeywordRelation relation)
        {
            return addQueryKeywordToCollection(new QueryKeyword(this.Session, keyword, op, relation, this.KeywordQueryType));
        }

        /// <summary>
        /// String overload: the value is set through localized parsing rather than as a typed
        /// value.
        /// </summary>
        private bool addKeywordRelation(KeywordType keyType, string value, KeywordOperator op, KeywordRelation relation, long currencyFormat)
        {
            Keyword keyword = KeywordType.CreateKeyword(this.Session, keyType);
            // The format is resolved only for values above 0, and only non-specific currency types
            // may take one.
            if (currencyFormat > 0)
            {
                if (keyType.DataType != KeywordDataType.NonSpecificCurrency)
                {
                    throw new ArgumentException("Non Specific Currency Keywords cannot have a CurrencyFormat.");
                }
                keyword.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormat);
            }
            // The value is set after the currency format so parsing can use that format.
            keyword.SetLocalizedString(value);
            return this.addKeywordRelation(keyword, op, relation);
        }

        private bool addKeywordRelation<T>(KeywordType keyType, T value, KeywordOperator op, KeywordRelation relation, long currencyFormat)
        {
            // Generic overload; T is passed through to SetValue, which decides how the value is
            // taken.
            Keyword keyword = keyType.CreateKeyword(this.Session);
            if (currencyFormat > 0)
            {
                if (keyType.DataType != KeywordDataType.NonSpecificCurrency)
                {
                    throw new ArgumentException("Non Specific Currency Keywords cannot have a CurrencyFormat.");
                }
                keyword.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormat);
            }
            keyword.SetValue(value);
            return addKeywordRelation(keyword, op, relation);
        }

        private bool addKeywordColumnRelation(
          KeywordType keyType,
          string value,
          KeywordOperator columnOp,
          KeywordRelation relation)
        {
            return this.addQueryKeywordToCollection(new QueryKeyword(this.Session, keyType, value, columnOp, relation, this.KeywordQueryType));
        }

        private bool addQueryKeywordToCollection(QueryKeyword queryKey)
        {
            // Guards against mixing keywords built for another query type.
            if (queryKey.QueryType != KeywordQueryType)
            {
                throw new InvalidOperationException("Wrong Keyword Query Type");
            }
            // Blank keywords are dropped unless they test for null or carry a subquery, since
            // either still filters without a value.
            if (queryKey.Keyword.IsBlank && queryKey.Operator != KeywordOperator.IsNull && string.IsNullOrEmpty(queryKey.SubQueryString))
            {
                return false;
            }
            // For document queries at enterprise institution level, keywords of type 54 are
            // diverted into a shared institution element instead of the keyword list.
            if (queryKey.Keyword.KeywordType.ID == 54
                && State.QueryType == KeyQueryType.Document
                && SystemProperties.GetSystemProperties(Session.DataSourceName).InstitutionLevel == InstitutionLevel.Enterprise)
            {
                return addInstitutionKeywordElement(queryKey);
            }
            // Uses the keyword's equality, so an equal keyword added twice returns false the
            // second time.
            if (State.QueryKeywords.Contains(queryKey))
            {
                return false;
            }
            QueryKeyword existingItem = null;
            // As with records, keywords of one type are kept next to each other: the new one goes
            // after the last of its type's run, or at the end if the type is new.
            foreach (QueryKeyword key in State.QueryKeywords)
            {
                if (key.Keyword.KeywordType.ID == queryKey.Keyword.KeywordType.ID)
                {
                    existingItem = key;
                }
                else if (existingItem != null)
                {
                    break;
                }
            }
            if (existingItem == null)
            {
                State.QueryKeywords.Add(queryKey);
            }
            else
            {
                int index = State.QueryKeywords.IndexOf(existingItem);
                State.QueryKeywords.Insert(index + 1, queryKey);
            }
            return true;
        }

        /// <summary>
        /// Always returns true, so an institution keyword is never refused here, duplicates
        /// included.
        /// </summary>
        private bool addInstitutionKeywordElement(QueryKeyword institutionKeyword)
        {
            // Reuses the state's institution element if one exists; otherwise creates one and adds
            // it to the custom elements.
            InstitutionQueryElement institutionQueryElement = State.InstitutionElement;
            if (institutionQueryElement == null)
            {
                institutionQueryElement = new InstitutionQueryElement();
                State.CustomElements.Add(institutionQueryElement);
            }
            institutionQueryElement.AddInstitutionKeyword(institutionKeyword);
            return true;
        }
    }
}
