/*
 * Represents the primary keyword table of a keyword query inline view. It is built from a session
 * and a KeywordQueryState that supplies the keyword type, search value and strictness. The keyword
 * data type decides the table, the number and order of select columns, and the form of the WHERE
 * condition. Synonym types add a locale filter and an lcid column. SelectColumnCount and
 * GetSelectClauseColumn must agree on the column layout, and TableName throws for data types it
 * does not map.
 */
using Meldanix.Common.Core.Keywords;
using System;
using System.Linq;

using Meldanix.Keywords;
using Meldanix.Data;
using Meldanix.Data.Database;

namespace Meldanix.Core
{
    /// <summary>
    /// This class is the representation of a primary keyword for a keyword query inline view
    /// It is not meant to be used directly by API clients and and instead should be used exclusively by KeywordQuery
	/// Truncated for SDK documentation purposes.
    /// </summary>
    public class PrimaryKeywordQueryElement : QueryElementBase
    {
        /// <summary>
        /// The session supplies the data source name used to read database properties and the
        /// system locale, and clones share it.
        /// </summary>
        private Session _session;
        private KeywordQueryState _state;

        public PrimaryKeywordQueryElement(Session session,  KeywordQueryState state) {
            this._session = session;
            this._state = state;
        }

        #region System.ICloneable Members

        public override object Clone()
        {
            PrimaryKeywordQueryElement arSet = this.MemberwiseClone() as PrimaryKeywordQueryElement;
            // The state is cloned so that changes to the copy's value or type do not reach this
            // element, while the session reference stays shared.
            arSet._state = this._state.Clone() as KeywordQueryState;
            return arSet;
        }

        #endregion

        public override string TableName
        {
            get
            {
                KeywordType keywordType = this._state.KeywordType;
                // Alphanumeric and unnamed single types use a keytable named by type ID, so ID 101
                // gives "dranerel.keytable101". User, file, integer, currency, date and datetime
                // types use keyitem plus the ID, and any other type falls through to the
                // exception.
                switch (keywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                    case KeywordDataType.UnnamedSingle:
                        return "dranerel.keytable" + keywordType.ID;

                    case KeywordDataType.User:
                    case KeywordDataType.File:
                        return "dranerel.keyitem" + keywordType.ID;
                    case KeywordDataType.Integer:
                    case KeywordDataType.Currency:
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        return "dranerel.keyitem" + keywordType.ID;                    
                    default:
                        break;
                }
                throw new InvalidOperationException(keywordType.DataType.ToString() + " is not supported by KeywordQuery");
            }
        }

        public override long SelectColumnCount
        {
            get
            {
                // The value column is always counted, keywordnum is added for alphanumeric or
                // unnamed single types, and lcid for synonyms. An alphanumeric synonym gives 3
                // columns; an integer non-synonym gives 1.
                long count = 1;
                if (this._state.KeywordType.DataType == KeywordDataType.AlphaNumeric || this._state.KeywordType.DataType == KeywordDataType.UnnamedSingle)
                    count++;
                if (this._state.KeywordType.IsSynonym)
                    count++;
                return count;
            }
        }
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            switch (index)
            {
                case 0:
                    // Column order must match SelectColumnCount: value at index 0, then keywordnum
                    // and lcid when present.
                    queryState.Builder.Append(KeywordQueryElement.ComputeSelectColumnName(this._state.KeywordType));
                    break;
                case 1:
                    // Index 1 is keywordnum when the type has it, otherwise lcid for a synonym.
                    // Index 2 writes lcid only for synonyms.
                    if (this._state.KeywordType.DataType == KeywordDataType.AlphaNumeric || this._state.KeywordType.DataType == KeywordDataType.UnnamedSingle)
                        queryState.Builder.Append("keywordnum");
                    else if (this._state.KeywordType.IsSynonym)
                        queryState.Builder.Append("lcid");
                    break;
                case 2:
                    if (this._state.KeywordType.IsSynonym)
                        queryState.Builder.Append("lcid");
                    break;
            }
            // Returns true for every index, including ones past SelectColumnCount, which append
            // nothing.
            return true;
        }
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            // Every display item maps to column 1, whatever the item.
            return 1;
        }

        public override QuerySortOrder SortOrder
        {
            get
            {
                // DropDownDescending on the keyword type sets the direction that GetOrderByClause
                // writes.
                if (this._state.KeywordType.DropDownDescending)
                    return QuerySortOrder.DESC;
                return QuerySortOrder.ASC;
            }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.Builder.Append(this.TableName);
            return true;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            bool added = false;

            KeywordType type = this._state.KeywordType;
            string value = this._state.Value;
            bool strict = this._state.StrictSearch;
            // A null or empty value adds no value condition; only the synonym locale filter can
            // still be written.
            if (!String.IsNullOrEmpty(value))
            {
                switch (type.DataType)
                {
                case KeywordDataType.AlphaNumeric:
                case KeywordDataType.UnnamedSingle:
                case KeywordDataType.User:
                case KeywordDataType.File:
                        // A non-strict search on these text-like types is a prefix LIKE match.
                        // DBUtils builds the pattern and, when one is needed, an escape text.
                        if (!strict)
                        {
                            DatabaseProperties dbProps = OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName);

                            //If the keyword type does not support case sensitive searching, convert the search value to uppercase
                            if (!type.SupportsCaseSensitiveSearching)
                                value = value.ToUpper();

                            string queryText, escapeText;
                            DBUtils.GetLikeClauseFragments(dbProps, value, DBUtils.LikeClauseOptions.Prefix, out queryText, out escapeText);

                            // When DBUtils reports that a right trim is needed for this value on
                            // the data source, the column is wrapped in RTRIM before the LIKE.
                            if (DBUtils.IsRightTrimNeeded(dbProps, value))
                                queryState.Builder.AppendFormat("RTRIM({0}.{1}) LIKE ?", TableName, KeywordQueryElement.ComputeWhereColumnName(type));
                            else
                                queryState.Builder.AppendFormat("{0}.{1} LIKE ?", TableName, KeywordQueryElement.ComputeWhereColumnName(type));

                            // The pattern is bound right after the LIKE placeholder and any escape
                            // text after the ESCAPE placeholder, keeping parameters in text order.
                            queryState.AddParameter(DataType.String, queryText);

                            if (!String.IsNullOrEmpty(escapeText))
                            {
                                queryState.Builder.Append(" ESCAPE ?");
                                queryState.AddParameter(DataType.Char, escapeText);
                            }
                        }
                        else
                        {
                            getStrictSearch(queryState, value, TableName, KeywordQueryElement.ComputeWhereColumnName(type));
                        }
                    break;
                // These types, and every type not listed here, always use exact equality, whatever
                // StrictSearch says.
                case KeywordDataType.AutoFill:
                case KeywordDataType.PickList:
                case KeywordDataType.Logical:
                case KeywordDataType.SocialSecurityNumber:
                        getStrictSearch(queryState, value, TableName, KeywordQueryElement.ComputeWhereColumnName(type));
                    break;
                default:
                    getStrictSearch(queryState, value, TableName, KeywordQueryElement.ComputeWhereColumnName(type));
                    break;
            }
                added = true;
            }
            if (type.IsSynonym)
            {
                // Three LCIDs are bound: the thread's current culture, that culture's parent, and
                // the primary LCID of the data source's system locale. A row matches if its lcid
                // equals any of them.
                long currentLcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
                long parentCurrentLcid = System.Threading.Thread.CurrentThread.CurrentCulture.Parent.LCID;
                long systemLcid = SystemLocaleInfo.GetSystemLocaleInfo(_session.DataSourceName).PrimaryLCID;

                // The leading " and" is added only when a value condition was written before it.
                if (added)
                    queryState.Builder.Append(" and");

                queryState.Builder.AppendFormat(" ({0}.lcid = ? or {0}.lcid = ? or {0}.lcid = ?) ", TableName);

                queryState.AddParameter(DataType.Integer, currentLcid);
                queryState.AddParameter(DataType.Integer, parentCurrentLcid);
                queryState.AddParameter(DataType.Integer, systemLcid);

                added = true;
            }
            return added;
        }

        public override bool GetOrderByClause(QueryGeneratorState queryState)
        {
            KeywordType type = this._state.KeywordType;
            // Orders by the same value column written as select column 0, in the direction given
            // by SortOrder.
            switch (this.SortOrder)
            {
                case QuerySortOrder.DESC:
                    queryState.Builder.AppendFormat(" order by {0} desc", KeywordQueryElement.ComputeSelectColumnName(type));
                    break;
                case QuerySortOrder.ASC:
                default:
                    queryState.Builder.AppendFormat(" order by {0} asc", KeywordQueryElement.ComputeSelectColumnName(type));
                    break;
            }
            return true;
        }

        private static void getStrictSearch(QueryGeneratorState queryState, string value, string table, string where)
        {
            // Writes "table.column = ?" and binds the value as Char; used for strict searches and
            // for types handled only by exact match.
            queryState.Builder.Append(table).Append(".").Append(where).Append(" = ?");
            queryState.AddParameter(DataType.Char, value);
        }
    }
}
