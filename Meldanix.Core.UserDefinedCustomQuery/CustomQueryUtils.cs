/*
 * Adapts custom-query internals to the interface types used when editing display columns.
 * QueryPropertyWrapper exposes a query property read-only. DisplayColumnInternalHelp lists
 * document-context properties and a query's display and sort tokens. QueryTokenWrapper answers
 * questions about one token by comparing its type and text fields. Interface arguments for queries
 * and tokens are cast directly to the concrete classes, so other implementations throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.UserDefinedCustomQuery;

namespace Meldanix.Core.UserDefinedCustomQuery
{
    public class QueryPropertyWrapper : IQueryPropertyWrapper
    {
        private QueryProperty _queryProperty;

        public string DisplayName
        {
            get
            {
                return this._queryProperty.DisplayName;
            }
        }

        /// <summary>
        /// Only used to uniquely identify a Document attribute.
        /// </summary>
        public string ColumnName
        {
            get
            {
                return this._queryProperty.ColumnName;
            }
        }

        internal QueryProperty QueryProperty
        {
            get
            {
                return this._queryProperty;
            }
        }

        internal QueryPropertyWrapper(QueryProperty queryProperty)
        {
            this._queryProperty = queryProperty;
        }
    }

    public class DisplayColumnInternalHelp : IDisplayColumnInternalHelp
    {
        private const int CONTEXTTYPE_DOCUMENT = 0;

        private Session _session;

        public DisplayColumnInternalHelp(ISession session)
        {
            // A session of any other type becomes null here, and that null is passed on to the
            // property and token lookups.
            this._session = session as Session;
        }

        public IEnumerable<IQueryPropertyWrapper> GetDocumentProperties()
        {
            // Keeps only properties whose context type is 0, the document context, and wraps each
            // one lazily as the result is enumerated.
            return from cqp in CustomQueryUtility.GetCustomQueryProperties(this._session)
                     where cqp.ContextType == CONTEXTTYPE_DOCUMENT
                     select new QueryPropertyWrapper(cqp);
        }

        public IEnumerable<IQueryDisplayItem> GetCurrentDisplayColumns(ICustomQuery query)
        {
            return ((CustomQuery)query).GetDisplayTokens(this._session);
        }

        public IEnumerable<IQueryDisplayItem> GetCurrentSortColumns(ICustomQuery query)
        {
            return ((CustomQuery)query).GetSortTokens();
        }

        public string GetColumnNameFromAttribute(DisplayItemAttribute attribute)
        {
            return QueryDisplayItem.AttributeToName(attribute);
        }
    }

    public class QueryTokenWrapper : IQueryTokenWrapper
    {
        internal CustomQueryToken _customQueryToken;

        public QueryTokenWrapper(IQueryDisplayItem queryDisplayItem)
        {
            this._customQueryToken = (CustomQueryToken)queryDisplayItem;
        }

        public bool GetSortSequence(out int sequenceNum)
        {
            // Field3 holds the sequence number as text. The call returns false, with sequenceNum
            // set to 0, when Field3 is empty or not an integer; for example, "3" gives true and 3.
            return int.TryParse(this._customQueryToken.Field3, out sequenceNum);
        }

        public bool IsSpecifiedDisplayItem(long tokenType, string attributeIdString) 
        {
            return this._customQueryToken.Type == (CustomQueryToken.TokenType)tokenType && this._customQueryToken.Field2 == attributeIdString;
        }

        public bool IsSpecifiedKeywordType(long tokenType, long keywordTypeId)
        {
            // The keyword type ID is compared as decimal text with Field1, so 42 matches "42" but
            // not "042".
            return this._customQueryToken.Type == (CustomQueryToken.TokenType)tokenType && this._customQueryToken.Field1 == keywordTypeId.ToString();
        }

        public bool IsSelected(out int sequenceNum)
        {
            // This is the same test as GetSortSequence: a token counts as selected when Field3
            // parses as an integer.
            return int.TryParse(this._customQueryToken.Field3, out sequenceNum);
        }

        public long GetDisplayItemSortOrder()
        {
            DisplayItemOrder order = this._customQueryToken.SortOrder;

            // Only Sort tokens report their stored order. Any other type reports None, and the
            // order is returned as the enum's numeric value.
            if (this._customQueryToken.Type != CustomQueryToken.TokenType.Sort)
            {
                order = DisplayItemOrder.None;
            }

            return (long)order;
        }
    }
}
