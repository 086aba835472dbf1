/*
 * Adds a correlated EXISTS filter that keeps only rows whose item type is linked, through a
 * keyword table or a keyset table, to the requested keyword types or keyset tables. It adds
 * nothing to the select list or FROM clause. Its whole contribution is written in GetWhereClause,
 * and that clause uses the primary element's alias to correlate the sub-query. Callers fill the ID
 * lists through the lazily created properties before generation, and Equals compares two elements
 * by their table, alias and ID sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Keywords;
using Meldanix.Types;

namespace Meldanix.Core
{
    internal class ItemtypeKeywordQueryElement : QueryElementBase, IEquatable<ItemtypeKeywordQueryElement>
    {
        #region Constructor
        internal ItemtypeKeywordQueryElement(
            IEnumerable<IKeywordTypeContainer> excludedContainers)
            : base()
        {
            // Copies the sequence into a list of its own, so later changes to the caller's
            // collection do not alter the exclusions. A null argument makes the List constructor
            // throw.
            _excludedContainers = new List<IKeywordTypeContainer>(excludedContainers);
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The three ID lists start null and are created on first access through their properties,
        /// which is why the class's own code reads them through the properties.
        /// </summary>
        private List<long> _keywordTypeIDs;
        private List<long> _keysetTableIDs;
        /// <summary>
        /// Not used when building SQL; it only takes part in Equals.
        /// </summary>
        private List<long> _displayKeywordTypeIDs;
        private readonly List<IKeywordTypeContainer> _excludedContainers;
        #endregion

        #region Internal Properties

        internal List<long> KeywordTypeIDs
        {
            get
            {
                if (_keywordTypeIDs == null)
                {
                    _keywordTypeIDs = new List<long>();
                }

                return _keywordTypeIDs;
            }
        }

        internal List<long> KeySetTableIDs
        {
            get
            {
                if (_keysetTableIDs == null)
                {
                    _keysetTableIDs = new List<long>();
                }

                return _keysetTableIDs;
            }
        }

        internal List<long> DisplayKeywordTypeIDs
        {
            get
            {
                if (_displayKeywordTypeIDs == null)
                {
                    _displayKeywordTypeIDs = new List<long>();
                }

                return _displayKeywordTypeIDs;
            }
        }

        #endregion

        #region QueryElement Implementation
        /// <summary>
        /// The clone shares every list with the original, so IDs added through either one appear in
        /// both. A list that was still null at clone time is instead created separately by each
        /// element on first access.
        /// </summary>
        public override object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// The keyset table is chosen whenever any keyset IDs are present, matching GetWhereClause,
        /// which then filters on keysettablenum instead of keytypenum.
        /// </summary>
        public override string TableName
        {
            get 
            {
                if (KeySetTableIDs.Count == 0)
                {
                    return "dranerel.itemtypexkeyword";
                }
                
                return "dranerel.doctypekeyset";
            }
        }

        /// <summary>
        /// The element only contributes the EXISTS filter, so it neither joins, selects nor sorts.
        /// </summary>
        public override bool JoinToPrimary
        {
            get { return false; }
        }

        public override long SelectColumnCount
        {
            get { return 0; }
        }

        public override string Alias
        {
            get { return "itx"; }
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            return false;
        }

        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            return 0;
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        /// <summary>
        /// Example with one excluded container ID 3 and keyword types 10 and 11: "EXISTS (SELECT
        /// null FROM dranerel.itemtypexkeyword itx WHERE itx.itemtypenum = P.itemtypenum AND
        /// itx.itemtypenum NOT IN (3) AND itx.keytypenum IN (10, 11)) ", where P is the primary
        /// element's alias. IDs are written into the text as literals, not as parameters.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(this.Alias);
            queryState.Builder.Append("EXISTS (SELECT null FROM ").Append(TableName).Append(" ").Append(Alias)
                             .AppendFormat(" WHERE {0}.itemtypenum = {1}.itemtypenum", Alias, PrimaryElement.Alias);

            if (_excludedContainers.Count > 0)
            {
                // first starts false and becomes true after the first value, so here it marks
                // whether a separating comma is needed.
                bool first = false;
                queryState.Builder.AppendFormat(" AND {0}.itemtypenum NOT IN (", Alias);
                foreach (IKeywordTypeContainer container in _excludedContainers)
                {
                    if (first)
                    {
                        queryState.Builder.Append(", ");
                    }

                    queryState.Builder.AppendFormat("{0}", container.ID);
                    first = true;
                }
                queryState.Builder.Append(")");
            }

            // Keyset IDs take precedence: when any are present, the keyword type IDs are not
            // written at all. If both lists are empty, only the item type correlation and the
            // exclusions apply.
            if (this.KeySetTableIDs.Count > 0)
            {
                bool first = false;
                queryState.Builder.AppendFormat(" AND {0}.keysettablenum IN (", Alias);

                foreach (long keysetTableID in KeySetTableIDs)
                {
                    if (first)
                    {
                        queryState.Builder.Append(", ");
                    }

                    queryState.Builder.AppendFormat("{0}", keysetTableID);
                    first = true;
                }

                queryState.Builder.Append(")");
            }
            else if (this.KeywordTypeIDs.Count > 0)
            {
                bool first = false;
                queryState.Builder.AppendFormat(" AND {0}.keytypenum IN (", Alias);

                foreach (long keywordTypeID in KeywordTypeIDs)
                {
                    if (first)
                    {
                        queryState.Builder.Append(", ");
                    }

                    queryState.Builder.AppendFormat("{0}", keywordTypeID);
                    first = true;
                }

                queryState.Builder.Append(")");
            }

            queryState.Builder.Append(") ");

            return true;
        }
        #endregion

        /// <summary>
        /// Each ID list is compared as a set in both directions with Except, so order and
        /// duplicates are ignored; for example, {1, 2, 2} equals {2, 1}. Excluded containers are
        /// compared by their IDs only, and reading the properties on either element creates its
        /// lists if they were still null.
        /// </summary>
        public bool Equals(ItemtypeKeywordQueryElement other)
        {
            if (other == null
                || !String.Equals(this.TableName, other.TableName)
                || !String.Equals(this.Alias, other.Alias))
            {
                return false;
            }

            var keysetTablesAdded = KeySetTableIDs.Except(other.KeySetTableIDs).ToList();
            var keysetTablesRemoved = other.KeySetTableIDs.Except(KeySetTableIDs).ToList();
            if (keysetTablesAdded.Count != 0
                || keysetTablesRemoved.Count != 0)
            {
                return false;
            }

            var keywordTypesAdded = KeywordTypeIDs.Except(other.KeywordTypeIDs).ToList();
            var keywordTypesRemoved = other.KeywordTypeIDs.Except(KeywordTypeIDs).ToList();
            if (keywordTypesAdded.Count != 0
                || keywordTypesRemoved.Count != 0)
            {
                return false;
            }

            var displayKeywordTypesAdded = DisplayKeywordTypeIDs.Except(other.DisplayKeywordTypeIDs).ToList();
            var displayKeywordTypesRemoved = other.DisplayKeywordTypeIDs.Except(DisplayKeywordTypeIDs).ToList();
            if (displayKeywordTypesAdded.Count != 0
                || displayKeywordTypesRemoved.Count != 0)
            {
                return false;
            }

            var excludedContainersAdded = _excludedContainers.Select(t => t.ID).Except(other._excludedContainers.Select(o => o.ID)).ToList();
            var excludedContainersRemoved = other._excludedContainers.Select(o => o.ID).Except(_excludedContainers.Select(t => t.ID)).ToList();
            if (excludedContainersAdded.Count != 0
                || excludedContainersRemoved.Count != 0)
            {
                return false;
            }

            return true;
        }
    }
}
