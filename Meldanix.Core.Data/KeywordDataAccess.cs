/*
 * Builds and runs the SQL that reads and writes keyword values and keyword records for folders and
 * documents. Every table name is a prefix from _keyQueryPrefixes plus a keyword type or record
 * type ID, under the dranerel schema. Standard keywords go through a builder picked by data type.
 * Multi-table alphanumeric values are reached through a cross-reference table that points into a
 * value table by keywordnum; other types sit in one table per type. The mass loader merges many
 * types into one UNION ALL result. Keyword records use a single-instance or multi-instance
 * builder. All statements use positional ? parameters, which must be added in the order they
 * appear in the text.
 */
using System;
using System.Data;
using System.Data.Common;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Microsoft.Extensions.Logging;
using ILegacyKeywordDataAccess = Meldanix.Common.Core.Data.IKeywordDataAccess;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Summary description for KeywordDataAccess.
    /// </summary>
    internal partial class KeywordDataAccess : DataAccessBase, ILegacyKeywordDataAccess
    {
        /// <summary>
        /// keyword query prefixes.
        /// Important - do not re-order!
        /// First row - folder keywords
        /// Second row - document keywords
        ///
        /// First col - Non-character table
        /// Second col - Char XRef table
        /// Third col - Char table
        /// Fourth col - ID key col
        /// </summary>
        private static readonly string[,] _keyQueryPrefixes = new string[,]
        {
            {"folderkey",    "folderxkey",    "keytable",       "foldernum", "foldergroup", "folderrecord"},
            {"keyitem",      "keyxitem",      "keytable",       "itemnum", "keygroupdata", "keyrecorddata"}
        };

        /// <summary>
        /// The table or column name prefix of the given kind (a column of _keyQueryPrefixes) for
        /// folder keywords or, for every other query type, document keywords (its rows).
        /// </summary>
        internal static string GetKeyQueryPrefix(KeyQueryType queryType, KeyQueryPrefix prefix)
        {
            // Row 0 serves Folder queries and row 1 every other KeyQueryType. The column comes
            // from the integer value of the KeyQueryPrefix member, so reordering the array's
            // columns or that enum changes which table or column every builder below targets.
            // Callers append an ID to the table prefixes; for example, a table prefix followed by
            // 12 names the table for type 12.
            return _keyQueryPrefixes[queryType == KeyQueryType.Folder ? 0 : 1, (int)prefix];
        }

        #region Helpers

        /// <summary>
        /// Set once by the constructor. OnSessionAttach hands it to every session state that
        /// attaches, so it must stay assigned for the lifetime of this object.
        /// </summary>
        internal Session _session;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">Session object for this connection.</param>
        internal KeywordDataAccess(Session session) : base(session.DataSourceName)
        {
            // The base class gets the session's data source name. The same session is kept here
            // only so OnSessionAttach can pass it on.
            _session = session;
        }

        /// <summary>
        /// 'new' hides the base member with an internal one that only forwards to it. Code in this
        /// assembly, including UpdateKeywordsOfType and the explicit interface member at the end of
        /// the class, can then hold a sustained connection. Disposing the returned object releases
        /// it.
        /// </summary>
        internal new IDisposable ObtainSustainedConnection()
        {
            return base.ObtainSustainedConnection();
        }

        /// <summary>
        /// Wrappers for calling the DatabaseFacade functions.
        /// </summary>
        /// <typeparam name="T">The type of list to return</typeparam>
        /// <param name="sql">Compiled Operation.</param>
        /// <returns>A DataObjectList.</returns>
        internal DataObjectList<T> SelectTable<T>(CompiledOperation sql) where T : class, new()
        {
            // Each call creates a fresh DataOperation and reads the rows of the compiled statement
            // into a list of T. getKeywordNum uses this to read key-table rows.
            return NewDataOperation().SelectList<DataObjectList<T>>(sql);
        }

        /// <summary>
        /// Execute a non-query.
        /// </summary>
        /// <param name="sql">Compiled Operation.</param>
        /// <returns>Number of rows affected.</returns>
        internal long ExecuteNonQuery(CompiledOperation sql)
        {
            // Each call creates a fresh DataOperation and returns the count of affected rows. Both
            // key-table insert helpers run their inserts through here.
            return NewDataOperation().ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Gets the data set value results for a keyword type.
        /// </summary>
        /// <param name="cop">Compiled Operation.</param>
        /// <param name="keywordType">The keyword type.</param>
        /// <returns>The results, empty if there is no operation.</returns>
        internal KeywordDataSetValueResults GetDataSetResults(CompiledOperation cop, KeywordType keywordType)
        {
            // A null operation produces an empty result object, and nothing is sent to the
            // database.
            if (cop == null)
            {
                return new KeywordDataSetValueResults();
            }

            DataOperation dataOp = NewDataOperation();
            // The keyword type travels on the operation's Tag while CreateResults runs the
            // statement, so the results object gets the type along with the rows.
            dataOp.Tag = keywordType;
            return dataOp.CreateResults<KeywordDataSetValueResults>(cop);
        }

        /// <summary>
        /// Gets the data set value results for a query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>The results, empty if there is no query.</returns>
        internal KeywordDataSetValueResults GetDataSetResults(IQuery query)
        {
            // Like the overload above, a null query yields an empty result and runs nothing.
            if (query == null)
            {
                return new KeywordDataSetValueResults();
            }

            // The query runs on a new DataOperation from this object, so it uses this data source
            // and any sustained connection currently held.
            return query.ExecuteResultsAs<KeywordDataSetValueResults>(NewDataOperation());
        }

        /// <summary>
        /// Gets the data set of a keyword type.
        /// </summary>
        /// <param name="typeId">The keyword type ID.</param>
        /// <returns>The keyword data set.</returns>
        internal keyworddataset GetKeywordDataSet(long typeId)
        {
            // The filter is a single equality: the KEYTYPENUM column must equal typeId. Select
            // then returns one keyworddataset object for that type.
            WhereClause whereClause = new WhereClause();
            whereClause.Add((string)(DatabaseColumn)keyworddataset.Columns.KEYTYPENUM, typeId);
            return NewDataOperation().Select<keyworddataset>(whereClause);
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Each session state that attaches to this data access receives the session captured
            // at construction.
            obj.SessionObject = _session;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets standard keyword query builder.
        /// </summary>
        /// <param name="type">The keyword type.</param>
        /// <param name="queryType">The base keyword query type.</param>
        /// <returns>A standard keyword builder.</returns>
        private StandardKeywordQueryBuilder GetBuilder(IKeywordType type, KeyQueryType queryType)
        {
            // Only the two multi-table alphanumeric kinds get their own builders, because their
            // values live behind a cross-reference table and need a join plus a key lookup. Every
            // other kind falls through to StandardKeywordQueryBuilder, which reads and writes one
            // table per keyword type. That includes both single-table alphanumeric kinds.
            switch (type.DataType)
            {
                case KeywordDataType.AlphaNumeric:
                    return new AlphaNumericStringBuilder(this, type, queryType);
                case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                    return new AlphaNumericCSInsensitiveSearchStringBuilder(this, type, queryType);
            }

            return new StandardKeywordQueryBuilder(this, type, queryType);
        }

        #endregion

        #region Mass Standard Keyword Loader Builder

        /// <summary>
        /// Used to build a query for loading all types of standard keywords with each loader (document file, folder folder...)
        /// </summary>
        internal class MassStandardKeywordLoaderBuilder
        {
            #region Types, Fields, Init

            /// <summary>
            /// Each member is a distinct bit, so several can be ORed into DataTypesNeeded. Null (0)
            /// means no type was requested. Synonym variants get their own bits because only they
            /// add an lcid column. Example: one AlphaNumeric synonym type plus one Date type gives
            /// 2048 | 8 = 2056.
            /// </summary>
            private enum DataTypesRequested : long
            {
                Null = 0,
                LargeNumeric = 1,
                AlphaNumeric = 2,
                Currency = 4,
                Date = 8,
                Float = 16,
                SmallNumeric = 32,
                DateTime = 64,
                AlphaNumericSingleTable = 128,
                SpecificCurrency = 256,
                AlphaNumericCSInsensitiveSearch = 512,
                AlphaNumericSingleTableCSInsensitiveSearch = 1024,
                AlphaNumericSynonym = 2048,
                AlphaNumericCSInsensitiveSearchSynonym = 4096
            };

            /// <summary>
            /// These three fields are set once in the constructor and then only read by
            /// GetStandardSelect, GetIndexForDataType and the KeywordTypes property.
            /// </summary>
            private KeywordDataAccess KeywordDataAccess;
            private KeywordTypeList RequestedKeywordTypes;
            private KeyQueryType QueryType;

            /// <summary>
            /// The kinds of data types for which we need to either generate additional
            /// parameters in the SELECT or new derived tables.
            /// </summary>
            private DataTypesRequested DataTypesNeeded;

            /// <summary>
            /// The folder or document table and id-column prefixes, resolved once per builder from
            /// the row that matches QueryType.
            /// </summary>
            private string CharTable;
            private string CharXTable;
            private string IdName;
            private string NonCharTable;

            /// <summary>
            /// Constructor
            /// </summary>
            internal MassStandardKeywordLoaderBuilder(KeywordDataAccess da, KeywordTypeList requestedKeywordTypes, KeyQueryType queryType)
            {
                KeywordDataAccess = da;
                RequestedKeywordTypes = requestedKeywordTypes;
                QueryType = queryType;
                // The prefixes are resolved before the flag loop. The loop reads only the keyword
                // types, so the order of these assignments does not matter.
                CharTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.CharTable);
                CharXTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.CharXTable);
                IdName = GetKeyQueryPrefix(queryType, KeyQueryPrefix.IdName);
                NonCharTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.NonCharTable);
                DataTypesNeeded = DataTypesRequested.Null;
                // Each requested type sets the bit for its column family. A type with no case in
                // this switch adds no bit, so its union branch later carries only ktid, NULL
                // placeholders and keysetnum.
                foreach (KeywordType kt in requestedKeywordTypes)
                {
                    switch (kt.DataType)
                    {
                        case KeywordDataType.AlphaNumeric:
                        {
                            // AlphaNumeric synonyms get their own bit because their union branch
                            // selects lcid, and every other branch must then pad that column with
                            // NULL.
                            if (kt.IsSynonym)
                            {
                                DataTypesNeeded |= DataTypesRequested.AlphaNumericSynonym;
                            }
                            else
                            {
                                DataTypesNeeded |= DataTypesRequested.AlphaNumeric;
                            }

                            break;
                        }
                        // Single-table alphanumeric types share the keyalpha column with the
                        // multi-table kinds, but they have no keywordnum of their own.
                        case KeywordDataType.AlphaNumeric_SingleTable:
                            DataTypesNeeded |=
                                DataTypesRequested.AlphaNumericSingleTable;
                            break;
                        case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                        {
                            if (kt.IsSynonym)
                            {
                                DataTypesNeeded |= DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym;
                            }
                            else
                            {
                                DataTypesNeeded |= DataTypesRequested.AlphaNumericCSInsensitiveSearch;
                            }

                            break;
                        }
                        case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                            DataTypesNeeded |=
                                DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch;
                            break;
                        case KeywordDataType.LargeNumeric:
                            DataTypesNeeded |= DataTypesRequested.LargeNumeric;
                            break;
                        case KeywordDataType.SmallNumeric:
                            DataTypesNeeded |= DataTypesRequested.SmallNumeric;
                            break;
                        case KeywordDataType.Float:
                            DataTypesNeeded |= DataTypesRequested.Float;
                            break;
                        case KeywordDataType.Date:
                            DataTypesNeeded |= DataTypesRequested.Date;
                            break;
                        case KeywordDataType.DateTime:
                            DataTypesNeeded |= DataTypesRequested.DateTime;
                            break;
                        case KeywordDataType.Currency:
                            DataTypesNeeded |= DataTypesRequested.Currency;
                            break;
                        case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                            DataTypesNeeded |= DataTypesRequested.SpecificCurrency;
                            break;
                    }
                }
            }
            #endregion

            #region Internal - Get Queries
            /// <summary>
            /// Gets array index for retrieving specific data type from data reader.
            /// </summary>
            /// <param name="kdt">Keyword data type.</param>
            /// <returns>Array index.</returns>
            internal long GetIndexForDataType(KeywordDataType kdt)
            {
                // Returns the zero-based position of kdt's value column in rows produced by
                // GetStandardSelect. The columns come in the order ktid, keyalpha, keywordnum,
                // lcid, keynum, keyfloat, keydate, keycurr, cfnum, keysetnum, and each is present
                // only when its flags are set. Starting at 1 skips ktid, and each if adds one for
                // a column that precedes the requested one. Data types not handled here return -1.
                switch (kdt)
                {
                    case KeywordDataType.AlphaNumeric:
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                    case KeywordDataType.AlphaNumeric_SingleTable:
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                        // Whenever any alphanumeric bit is set, keyalpha comes directly after
                        // ktid, so all four alphanumeric kinds read position 1.
                        return 1;
                    case KeywordDataType.LargeNumeric:
                    {
                        // Example: flags AlphaNumeric | LargeNumeric give 1 + 1 (keyalpha) + 1
                        // (keywordnum) = 3. Adding AlphaNumericSynonym gives 4, because lcid then
                        // sits before keynum.
                        long i = 1;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTable) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch))
                            i++;
                        // keywordnum is emitted only when a multi-table alphanumeric kind is
                        // requested. Single-table kinds alone produce keyalpha but no keywordnum,
                        // so they add nothing here.
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                            i++;
                        // lcid exists only when at least one synonym type was requested.
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                            i++;
                        return i;
                    }
                    case KeywordDataType.SmallNumeric:
                    {
                        // SmallNumeric reads the same keynum column as LargeNumeric, so the count
                        // matches the LargeNumeric case exactly.
                        long i = 1;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTable) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                            i++;
                        return i;
                    }
                    case KeywordDataType.Float:
                    {
                        // keyfloat follows keynum, so Float also counts the keynum column when
                        // either numeric kind is present.
                        long i = 1;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                                FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTable) ||
                                FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                            i++;
                        // Example: flags SmallNumeric | Float with no alphanumeric types give 1 +
                        // 1 (keynum) = 2 for Float.
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.LargeNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SmallNumeric))
                            i++;
                        return i;
                    }
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                    {
                        // Date and DateTime share the keydate column, which comes after keyfloat.
                        long i = 1;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                                FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTable) ||
                                FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.LargeNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SmallNumeric))
                            i++;
                        // Example: flags Float | Date give 1 + 1 (keyfloat) = 2 for Date or
                        // DateTime.
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Float))
                            i++;
                        return i;
                    }
                    case KeywordDataType.Currency:
                    case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                    {
                        // Both currency kinds read keycurr. cfnum follows keycurr, so it never
                        // shifts this position.
                        long i = 1;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                                FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTable) ||
                                FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.LargeNumeric) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SmallNumeric))
                            i++;
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Float))
                            i++;
                        // keydate is the last column counted before keycurr. Example: with every
                        // non-alphanumeric family present and no alphanumeric ones, Currency gets
                        // 1 + 1 + 1 + 1 = 4.
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Date) ||
                            FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.DateTime))
                            i++;
                        return i;
                    }
                }

                // Any other data type has no column in the merged rows.
                return -1;
            }

            /// <summary>
            /// Gets standard keywords for all keywords types query.
            /// </summary>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal CompiledOperation GetStandardSelect(long objectID)
            {
                // Builds one statement with a UNION ALL branch per requested type. Every branch
                // must list the same columns in the same order, so each one emits a column for
                // every flagged family: a real value for its own type and NULL for the rest. The
                // result has one row per stored value, tagged with its keyword type ID in ktid.
                // With an empty type list no flags are set, needUnion stays false, and no branch
                // text is added.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                bool needUnion = false;
                bool firstSelect = true;

                // Need to explictly cast numeric values to the correct data types 
                // since Oracle can't properly find the data type server side (NUMBER(20,0))
                if(KeywordDataAccess.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
                {
                    // Only the two numeric kinds and the two currency kinds need the cast wrapper.
                    // Other families go through the plain union even on Oracle.
                    if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.LargeNumeric) || 
                        FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SmallNumeric) || 
                        FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Currency) ||
                        FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SpecificCurrency))
                    {
                        needUnion = true;
                    }
                }

                // The outer SELECT repeats the inner column list in the same order and the same
                // conditions, replacing keynum and keycurr with casts. It then opens FROM ( ... ),
                // which is closed after the branch loop.
                if(needUnion)
                {
                    // We had to break out the keynum field into a few separate colunms
                    // Add this extra sql for the unions
                    builder.Append("SELECT ktid, ");

                    // This uses the same flag test the branches use for keyalpha, so the outer and
                    // inner column sets stay identical.
                    if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTable)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                    {
                        builder.Append("keyalpha, ");

                        // keywordnum and lcid follow the same rules as in the branches: keywordnum
                        // only for multi-table kinds, lcid only when a synonym type is present.
                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric)
                            || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch)
                            || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                            || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                            builder.Append("keywordnum, ");

                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym)
                            || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                            builder.Append("lcid, ");
                    }
                    if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.LargeNumeric)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SmallNumeric))
                    {
                        // keynum is cast to NUMBER(20, 0) in the outer list. The inner branches
                        // still select keyvaluebig, keyvaluesmall or NULL under that name.
                        builder.Append("CAST(keynum as NUMBER(20, 0)) as keynum, ");
                    }
                    if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Float))
                    {
                        builder.Append("keyfloat, ");
                    }
                    if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Date)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.DateTime))
                    {
                        builder.Append("keydate, ");
                    }
                    if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Currency)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SpecificCurrency))
                    {
                        // keycurr is cast to NUMBER(20,2). cfnum follows it only when the
                        // specific-currency kind is present, as in the branches.
                        builder.Append("CAST(keycurr as NUMBER(20,2)) as keycurr, ");

                        if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SpecificCurrency))
                            builder.Append("cfnum, ");
                    }

                    // keysetnum is the last column in both the outer list and every branch. No
                    // trailing comma follows it.
                    builder.Append("keysetnum ");
                    builder.Append("FROM ( ");
                }

                // Example without Oracle, for AlphaNumeric type 5 and LargeNumeric type 9. The
                // first branch is SELECT 5 as ktid, Tbl.keyvaluechar as keyalpha, Tbl.keywordnum
                // as keywordnum, NULL as keynum, keysetnum, read from the cross-reference and char
                // tables for 5. The second is SELECT 9 as ktid, NULL as keyalpha, NULL as
                // keywordnum, keyvaluebig as keynum, keysetnum, read from the non-char table for
                // 9.
                foreach (KeywordType kt in RequestedKeywordTypes)
                {
                    // UNION ALL keeps every row of every branch. The first branch has no separator
                    // in front of it.
                    if (!firstSelect)
                    {
                        builder.Append(" UNION ALL ");
                    }

                    builder.Append("SELECT ");
                    // The type ID is written into the text as a literal rather than a parameter,
                    // so each row's ktid shows which branch produced it.
                    builder.Append(kt.ID);
                    builder.Append(" as ktid, ");

                    // alpha numeric
                    if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTable)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSingleTableCSInsensitiveSearch)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym))
                    {
                        // Inside the alphanumeric section each type adds keyalpha, then
                        // keywordnum, then lcid, each only if that column exists in the merged
                        // layout.
                        switch (kt.DataType)
                        {
                            case KeywordDataType.AlphaNumeric:
                            {
                                builder.Append(" Tbl.keyvaluechar as keyalpha, Tbl.keywordnum as keywordnum,");
                                // A synonym type supplies its own lcid. A non-synonym type pads
                                // lcid with NULL, but only when some synonym type in the request
                                // created that column.
                                if (kt.IsSynonym)
                                    builder.Append(" lcid as lcid,");
                                else if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as lcid,");
                                break;
                            }
                            case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                            {
                                builder.Append(" Tbl.keyvaluecharcs as keyalpha, Tbl.keywordnum as keywordnum,");
                                if (kt.IsSynonym)
                                    builder.Append(" lcid as lcid,");
                                else if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as lcid,");
                                break;
                            }
                            case KeywordDataType.AlphaNumeric_SingleTable:
                            {
                                // Single-table kinds read the value straight from the non-char
                                // table without the Tbl alias. They pad keywordnum when a
                                // multi-table kind created it.
                                builder.Append(" keyvaluechar as keyalpha,");
                                if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as keywordnum,");
                                if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as lcid,");
                                break;
                            }
                            case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                            {
                                // Same as the single-table case above, but the value comes from
                                // keyvaluecharcs.
                                builder.Append(" keyvaluecharcs as keyalpha,");
                                if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as keywordnum,");
                                if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as lcid,");
                                break;
                            }
                            default:
                            {
                                // Non-alphanumeric types still fill every alphanumeric column
                                // present in the layout, using NULL.
                                builder.Append(" NULL as keyalpha,");
                                if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumeric)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearch)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as keywordnum,");
                                if (FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericCSInsensitiveSearchSynonym)
                                    || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.AlphaNumericSynonym))
                                    builder.Append(" NULL as lcid,");
                                break;
                            }
                        }
                    }

                    // large/small numeric
                    if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.LargeNumeric)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SmallNumeric))
                    {
                        // Both numeric kinds write into keynum, which is why GetIndexForDataType
                        // gives them the same position.
                        switch (kt.DataType)
                        {
                            case KeywordDataType.LargeNumeric:
                            {
                                builder.Append(" keyvaluebig as keynum,");
                                break;
                            }
                            case KeywordDataType.SmallNumeric:
                            {
                                builder.Append(" keyvaluesmall as keynum,");
                                break;
                            }
                            default:
                            {
                                builder.Append(" NULL as keynum,");
                                break;
                            }
                        }
                    }

                    // floating point
                    if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Float))
                    {
                        // keyfloat carries keyvaluefloat only for the Float type; every other
                        // branch supplies NULL.
                        if (kt.DataType == KeywordDataType.Float)
                            builder.Append(" keyvaluefloat as keyfloat,");
                        else
                            builder.Append(" NULL as keyfloat,");
                    }
                    
                    // date/time
                    if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Date)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.DateTime))
                    {
                        // Date reads keyvaluedate and DateTime reads keyvaluetod, and both land in
                        // keydate.
                        switch (kt.DataType)
                        {
                            case KeywordDataType.Date:
                            {
                                builder.Append(" keyvaluedate as keydate,");
                                break;
                            }
                            case KeywordDataType.DateTime:
                            {
                                builder.Append(" keyvaluetod as keydate,");
                                break;
                            }
                            default:
                            {
                                builder.Append(" NULL as keydate,");
                                break;
                            }
                        }
                    }

                    // currency
                    if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.Currency)
                        || FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SpecificCurrency))
                    {
                        // Plain currency pads cfnum with NULL only when the specific-currency kind
                        // added that column. The specific-currency kind always supplies
                        // currencyformatnum as cfnum.
                        switch (kt.DataType)
                        {
                            case KeywordDataType.Currency:
                            {
                                builder.Append(" keyvaluecurr as keycurr,");
                                if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SpecificCurrency))
                                    builder.Append(" NULL as cfnum,");
                                break;
                            }
                            case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                            {
                                builder.Append(" keyvaluecurr as keycurr,");
                                builder.Append(" currencyformatnum as cfnum,");
                                break;
                            }
                            default:
                            {
                                builder.Append(" NULL as keycurr,");
                                if(FlagUtility.IsFlagSet(DataTypesNeeded, DataTypesRequested.SpecificCurrency))
                                    builder.Append(" NULL as cfnum,");
                                break;
                            }
                        }
                    }

                    // keysetnum closes every branch's column list.
                    builder.Append(" keysetnum ");

                    // Parameters are positional. This objectID binds the ? in this branch's WHERE
                    // clause, and it is added before the three lcid values because that ? comes
                    // before theirs in the text. A statement with N branches binds the object ID N
                    // times.
                    builder.AddParamInteger(objectID);

                    // Multi-table alphanumeric branches join the object's cross-reference rows to
                    // the char table rows on keywordnum. All other types read their non-char table
                    // directly.
                    if (kt.DataType == KeywordDataType.AlphaNumeric
                        || kt.DataType == KeywordDataType.AlphaNumericCSInsensitiveSearch)
                    {
                        builder.Append("FROM ");
                        builder.Append("dranerel.").Append(CharXTable).Append(kt.ID);
                        builder.Append(" XTbl");
                        builder.Append(", ");
                        builder.Append("dranerel.").Append(CharTable).Append(kt.ID);
                        builder.Append(" Tbl");
                        builder.Append(" WHERE XTbl.").Append(IdName).Append(" = ? and XTbl.keywordnum = Tbl.keywordnum ");

                        if (kt.IsSynonym)
                        {
                            // The three alternatives are the current culture's LCID, its parent
                            // culture's LCID and the primary system LCID of this data source,
                            // added in that order.
                            builder.Append("and (Tbl.lcid = ? or Tbl.lcid = ? or Tbl.lcid = ?) ");
                            long lcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
                            long lcidNeutral = System.Threading.Thread.CurrentThread.CurrentCulture.Parent.LCID;
                            long lcidSys = SystemLocaleInfo.GetSystemLocaleInfo(KeywordDataAccess.DataSourceName).PrimaryLCID;

                            builder.AddParamInteger(lcid);
                            builder.AddParamInteger(lcidNeutral);
                            builder.AddParamInteger(lcidSys);
                        }
                    }
                    else
                    {
                        // Non-alphanumeric and single-table alphanumeric branches filter the
                        // type's non-char table on the id column.
                        builder.Append("FROM ").Append("dranerel.").Append(NonCharTable).Append(kt.ID);
                        builder.Append(" WHERE ").Append(IdName).Append(" = ?");
                    }

                    // From now on, later branches are preceded by UNION ALL.
                    firstSelect = false;
                }

                // This closes the FROM ( opened before the loop.
                if(needUnion)
                {
                    builder.Append(")");
                }

                // The returned operation carries the text and all parameters gathered above, in
                // order.
                return builder.CreateOperation();
            }

            /// <summary>
            /// This exposes the requested list so code holding the builder can walk the same types
            /// the statement covered.
            /// </summary>
            internal KeywordTypeList KeywordTypes
            {
                get
                {
                    return RequestedKeywordTypes;
                }
            }

            #endregion
        }

        #endregion

        #region Standard Keyword Type Builder

        /// <summary>
        /// Used to build a query depending on the type of keyword.
        /// </summary>
        private class StandardKeywordQueryBuilder
        {
            /// <summary>
            /// These are set by the constructor and read by the subclasses. The prefixes come from
            /// the folder or document row of _keyQueryPrefixes.
            /// </summary>
            protected KeywordDataAccess KeywordDataAccess;
            protected IKeywordType KeywordType;
            protected string CharTable;
            protected string CharXTable;
            protected string IdName;
            protected string NonCharTable;

            internal StandardKeywordQueryBuilder(KeywordDataAccess da, IKeywordType kt, KeyQueryType queryType)
            {
                KeywordDataAccess = da;
                KeywordType = kt;
                // Resolving all four prefixes up front lets subclasses use the cross-reference and
                // char tables without knowing the query type.
                CharTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.CharTable);
                CharXTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.CharXTable);
                IdName = GetKeyQueryPrefix(queryType, KeyQueryPrefix.IdName);
                NonCharTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.NonCharTable);
            }

            #region Standard Delete/Insert

            /// <summary>
            /// Gets standard keyword query.
            /// </summary>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal virtual CompiledOperation GetStandardSelect(long objectID)
            {
                // Every column of the type's non-char table is returned for the object. The column
                // set depends on the data type, as listed in the KWD_COLS arrays.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("select * from dranerel.").Append(NonCharTable).Append(KeywordType.ID)
                    .Append(" where ").Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectID);
                return builder.CreateOperation();
            }

            /// <summary>
            /// Gets standard delete keywords by type query.
            /// </summary>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal virtual CompiledOperation GetStandardDeleteKeywordsByType(long objectID)
            {
                // Removes every stored value of this type for the object in one statement.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("delete from dranerel.").Append(NonCharTable).Append(KeywordType.ID)
                    .Append(" where dranerel.").Append(NonCharTable).Append(KeywordType.ID).Append(".")
                    .Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectID);
                return builder.CreateOperation();
            }

            /// <summary>
            /// Gets standard delete keyword query.
            /// </summary>
            /// <param name="keyword">Keyword.</param>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal virtual CompiledOperation GetStandardDeleteKeyword(Keyword keyword, long objectID)
            {
                // The name of the value column for this data type. Types without a case keep the
                // initial string.Empty. Multi-table alphanumeric types reach an override instead
                // of this method.
                string colName = getColNameFromKwdDataType();

                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("delete from dranerel.").Append(NonCharTable)
                    .Append(KeywordType.ID)
                    .Append(" where dranerel.").Append(NonCharTable).Append(KeywordType.ID).Append(".")
                    .Append(IdName)
                    .Append(" = ? and dranerel.").Append(NonCharTable)
                    .Append(KeywordType.ID).Append(".").Append(colName).Append(" = ?");

                // The binding order is objectID, then the old value, then the old currency format.
                // This matches the order of the ? marks in the text.
                builder.AddParamInteger(objectID);

                // The old value is what the row holds. SaveKeyword copies the value into the old
                // value after each insert, so the delete still finds the stored row after the
                // keyword has been edited.
                appendOldValue(builder, keyword);
                // Specific-currency rows also have to match on currency format, using the old
                // format's ID.
                if (KeywordType.DataType == KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat)
                {
                    builder.Append(" and dranerel.").Append(NonCharTable).Append(KeywordType.ID).Append(
                        ".currencyformatnum = ?");
                    builder.AddParamInteger(keyword.OldCurrencyFormat.ID);
                }

                return builder.CreateOperation();
            }

            /// <summary>
            /// Gets standard insert keyword query.
            /// </summary>
            /// <param name="kwd">Keyword.</param>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal virtual CompiledOperation GetStandardInsertKeyword(Keyword kwd, long objectID)
            {
                // The insert's column list and value list are built from the same column array, so
                // they stay the same length.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();

                builder.Append("insert into dranerel.");
                builder.Append(NonCharTable);
                builder.Append(KeywordType.ID).Append(" ( ");
                // A null tablePrefix leaves the columns unqualified. The id column comes first,
                // which matches the leading ? bound to objectID.
                appendColumnListSqlForKeyType(builder, null);
                builder.Append(" ) values ( ?, ");
                builder.AddParamInteger(objectID);

                // Each case binds the value and then the keyset instance ID, following the array
                // order: id, value column, keysetnum, then any extra column.
                switch (kwd.DataType)
                {
                    case KeywordDataType.LargeNumeric:
                    case KeywordDataType.Currency:
                    {
                        builder.Append("?, ?)");
                        builder.AddParamDecimal(kwd.GetValue<decimal>());
                        builder.AddParamInteger(kwd.KeysetInstanceID);
                        break;
                    }
                    // The third value is the currency format ID, bound to currencyformatnum.
                    case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                    {
                        builder.Append("?, ?, ?)");
                        builder.AddParamDecimal(kwd.GetValue<decimal>());
                        builder.AddParamInteger(kwd.KeysetInstanceID);
                        builder.AddParamInteger(kwd.CurrencyFormatID);
                        break;
                    }
                    case KeywordDataType.SmallNumeric:
                    {
                        builder.Append("?, ?)");
                        builder.AddParamInteger(kwd.GetValue<long>());
                        builder.AddParamInteger(kwd.KeysetInstanceID);
                        break;
                    }
                    // The case-insensitive form goes into keyvaluechar, then keysetnum, then the
                    // case-sensitive form into keyvaluecharcs, following
                    // KWD_COLS_ALPHANUM_SINGLETABLE_CS.
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                    {
                        builder.Append("?, ?, ?)");
                        builder.AddParamString(kwd.GetValue<string>(KeywordEncryption.CaseInsensitive), kwd.KeywordType);
                        builder.AddParamInteger(kwd.KeysetInstanceID);
                        builder.AddParamString(kwd.GetValue<string>(KeywordEncryption.CaseSensitive), kwd.KeywordType);

                        break;
                    }
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                    {
                        builder.Append("?, ?)");
                        builder.AddParamDate(kwd.GetValue<DateTime>());
                        builder.AddParamInteger(kwd.KeysetInstanceID);
                        break;
                    }
                    case KeywordDataType.Float:
                    {
                        builder.Append("?, ?)");
                        builder.AddParamFloat(kwd.GetValue<double>());
                        builder.AddParamInteger(kwd.KeysetInstanceID);
                        break;
                    }
                    // AlphaNumeric_SingleTable and any other type end up here. The string's
                    // encryption mode follows SupportsCaseSensitiveSearching.
                    default:
                    {
                        builder.Append("?, ?)");
                        builder.AddParamString(kwd.GetValue<string>(kwd.KeywordType.SupportsCaseSensitiveSearching ? KeywordEncryption.CaseSensitive : KeywordEncryption.CaseInsensitive), kwd.KeywordType);
                        builder.AddParamInteger(kwd.KeysetInstanceID);
                        break;
                    }
                }

                return builder.CreateOperation();
            }
            #endregion

            #region Private Helpers

            /// <summary>
            /// Example with an IdName of itemnum and a LargeNumeric type: the output is "itemnum,
            /// keyvaluebig, keysetnum". With tablePrefix "t" it is "t.itemnum, t.keyvaluebig,
            /// t.keysetnum".
            /// </summary>
            private void appendColumnListSqlForKeyType(KeywordOperationBuilder builder, string tablePrefix)
            {
                string[] colArray = getColumnListArrayForKeyType(KeywordType);
                // A separator goes before every column except the first.
                for (long i = 0; i < colArray.Length; i++)
                {
                    if (i > 0)
                        builder.Append(", ");
                    // The prefix is applied only when it is non-empty, so null and "" both leave
                    // the names unqualified.
                    if (!string.IsNullOrEmpty(tablePrefix))
                    {
                        // include prefix
                        builder.Append(tablePrefix).Append(".");
                    }
                    // col name
                    builder.Append(colArray[i] != null ? colArray[i] : IdName);
                }
            }

            /// <summary>
            /// Each data type maps to one static column array. An unmapped type throws
            /// ApplicationException, so an insert of that type fails before any SQL runs.
            /// </summary>
            private static string[] getColumnListArrayForKeyType(IKeywordType kwdType)
            {
                string[] colList = null;

                switch (kwdType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                    {
                        colList = KWD_COLS_ALPHANUM;
                        break;
                    }
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                    {
                        colList = KWD_COLS_ALPHANUMCS;
                        break;
                    }
                    case KeywordDataType.AlphaNumeric_SingleTable:
                    {
                        colList = KWD_COLS_ALPHANUM_SINGLETABLE;
                        break;
                    }
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                    {
                        colList = KWD_COLS_ALPHANUM_SINGLETABLE_CS;
                        break;
                    }
                    case KeywordDataType.LargeNumeric:
                    {
                        colList = KWD_COLS_LARGE_NUM;
                        break;
                    }
                    case KeywordDataType.SmallNumeric:
                    {
                        colList = KWD_COLS_SMALL_NUM;
                        break;
                    }
                    case KeywordDataType.Currency:
                    {
                        colList = KWD_COLS_CURRENCY;
                        break;
                    }
                    case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                    {
                        colList = KWD_COLS_SPECIFIC_CURRENCY;
                        break;
                    }
                    case KeywordDataType.Date:
                    {
                        colList = KWD_COLS_DATE;
                        break;
                    }
                    case KeywordDataType.DateTime:
                    {
                        colList = KWD_COLS_DATE_TIME;
                        break;
                    }
                    case KeywordDataType.Float:
                    {
                        colList = KWD_COLS_FLOAT;
                        break;
                    }
                    default:
                        throw new ApplicationException("Invalid keyword data type.");
                }

                return colList;
            }

            /// <summary>
            /// Binds the keyword's old value with the parameter type of its column. LargeNumeric
            /// and both currency kinds bind as decimal, SmallNumeric as long, and the dates as
            /// DateTime.
            /// </summary>
            private void appendOldValue(KeywordOperationBuilder builder, Keyword keyword)
            {
                switch (KeywordType.DataType)
                {
                    case KeywordDataType.LargeNumeric:
                    case KeywordDataType.Currency:
                    case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                        builder.AddParamDecimal(keyword.GetOldValue<decimal>());
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        builder.AddParamDate(keyword.GetOldValue<DateTime>());
                        break;
                    case KeywordDataType.Float:
                        builder.AddParamFloat(keyword.GetOldValue<double>());
                        break;
                    case KeywordDataType.SmallNumeric:
                        builder.AddParamInteger(keyword.GetOldValue<long>());
                        break;
                    case KeywordDataType.AlphaNumeric:
                    case KeywordDataType.AlphaNumeric_SingleTable:
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                        builder.AddParamString(keyword.GetOldValue<string>(keyword.KeywordType.SupportsCaseSensitiveSearching ? KeywordEncryption.CaseSensitive : KeywordEncryption.CaseInsensitive), keyword.KeywordType);
                        break;
                    // Data types not listed raise NotSupportedException rather than binding an
                    // untyped value.
                    default:
                        throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Maps the data type to the single value column used in the delete's second condition.
            /// Both single-table alphanumeric kinds compare against keyvaluechar.
            /// </summary>
            private string getColNameFromKwdDataType()
            {
                string colName = string.Empty;
                switch (KeywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric_SingleTable:
                    case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                        colName = "keyvaluechar";
                        break;
                    case KeywordDataType.LargeNumeric:
                        colName = "keyvaluebig";
                        break;
                    case KeywordDataType.SmallNumeric:
                        colName = "keyvaluesmall";
                        break;
                    case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                    case KeywordDataType.Currency:
                        colName = "keyvaluecurr";
                        break;
                    case KeywordDataType.Float:
                        colName = "keyvaluefloat";
                        break;
                    case KeywordDataType.Date:
                        colName = "keyvaluedate";
                        break;
                    case KeywordDataType.DateTime:
                        colName = "keyvaluetod";
                        break;
                }

                return colName;
            }

            #endregion

            #region Private Static Members

            /// <summary>
            /// These are insert column orders. A null slot is replaced by the id column name, then
            /// comes the value column, keysetnum, and for some kinds a further column. The first
            /// two arrays list keywordnum instead and have no null slot.
            /// </summary>
            private static readonly string[] KWD_COLS_ALPHANUM =
              new[] { "keywordnum" , "keysetnum" , "keyvaluechar" };
            private static readonly string[] KWD_COLS_ALPHANUMCS =
              new[] { "keywordnum" , "keysetnum" , "keyvaluechar" , "keyvaluecharcs" };
            private static readonly string[] KWD_COLS_ALPHANUM_SINGLETABLE =
              new[] { null , "keyvaluechar" , "keysetnum" };
            private static readonly string[] KWD_COLS_ALPHANUM_SINGLETABLE_CS =
              new[] { null , "keyvaluechar" , "keysetnum", "keyvaluecharcs" };
            private static readonly string[] KWD_COLS_LARGE_NUM =
              new[] { null , "keyvaluebig" , "keysetnum" };
            private static readonly string[] KWD_COLS_SMALL_NUM =
              new[] { null , "keyvaluesmall" , "keysetnum" };
            private static readonly string[] KWD_COLS_CURRENCY =
              new[] { null , "keyvaluecurr" , "keysetnum" };
            private static readonly string[] KWD_COLS_SPECIFIC_CURRENCY =
              new[] { null , "keyvaluecurr" , "keysetnum" , "currencyformatnum" };
            private static readonly string[] KWD_COLS_DATE =
              new[] { null , "keyvaluedate" , "keysetnum" };
            private static readonly string[] KWD_COLS_DATE_TIME =
              new[] { null , "keyvaluetod" , "keysetnum" };
            private static readonly string[] KWD_COLS_FLOAT =
              new[] { null , "keyvaluefloat" , "keysetnum" };

            #endregion
        }
        #endregion

        #region Alpha Numeric Keyword Query Builder

        /// <summary>
        /// Handles multi-table AlphaNumeric types. Each object's rows sit in the cross-reference
        /// table as id, keywordnum and keysetnum, while the text values sit in the char table keyed
        /// by keywordnum. It overrides select, both deletes and the insert, and inherits the rest.
        /// </summary>
        private class AlphaNumericStringBuilder : StandardKeywordQueryBuilder
        {
            internal AlphaNumericStringBuilder(KeywordDataAccess da, IKeywordType keywordType, KeyQueryType queryType) : base(da, keywordType, queryType)
            {
            }

            #region Standard Delete/Insert

            /// <summary>
            /// Gets alphanumeric keyword query.
            /// </summary>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal override CompiledOperation GetStandardSelect(long objectID)
            {
                // Tbl.keywordnum is qualified because both joined tables have that column.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("select Tbl.keywordnum, keysetnum, keyvaluechar");
                if (KeywordType.IsSynonym)
                {
                    builder.Append(", lcid");
                }
                builder.Append(" from dranerel.").Append(CharXTable).Append(KeywordType.ID);
                builder.Append(" XTbl, dranerel.").Append(CharTable).Append(KeywordType.ID).Append(" Tbl ");
                // The object ID binds this first ?. Any lcid parameters follow, because their
                // condition is appended after it.
                builder.Append("where XTbl.").Append(IdName).Append(" = ? and XTbl.keywordnum = Tbl.keywordnum ");

                builder.AddParamInteger(objectID);

                // Synonym types return only values whose lcid matches the current culture, its
                // parent culture, or the system's primary LCID.
                if (KeywordType.IsSynonym)
                {
                    long lcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
                    long lcidNeutral = System.Threading.Thread.CurrentThread.CurrentCulture.Parent.LCID;
                    long lcidSys = SystemLocaleInfo.GetSystemLocaleInfo(KeywordDataAccess.DataSourceName).PrimaryLCID;
                    builder.Append("and (Tbl.lcid = ? or Tbl.lcid = ? or Tbl.lcid = ?) ");
                    builder.AddParamInteger(lcid);
                    builder.AddParamInteger(lcidNeutral);
                    builder.AddParamInteger(lcidSys);
                }

                return builder.CreateOperation();
            }


            /// <summary>
            /// Gets standard delete keywords by type query.
            /// </summary>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal override CompiledOperation GetStandardDeleteKeywordsByType(long objectID)
            {
                // Only the object's cross-reference rows are removed. The value rows in the char
                // table are left in place.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("delete from dranerel.").Append(CharXTable).Append(KeywordType.ID)
                    .Append(" where dranerel.").Append(CharXTable).Append(KeywordType.ID).Append(".")
                    .Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectID);
                return builder.CreateOperation();
            }

            /// <summary>
            /// Gets standard delete keyword query.
            /// </summary>
            /// <param name="keyword">Keyword.</param>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal override CompiledOperation GetStandardDeleteKeyword(Keyword keyword, long objectID)
            {
                // getKeywordNum with forInsert false looks up the old value's keywordnum. It
                // returns 0 when no row matches, and that value is used as it is.
                long keynum = getKeywordNum(keyword, false);
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("delete from dranerel.").Append(CharXTable).Append(KeywordType.ID)
                    .Append(" where dranerel.").Append(CharXTable).Append(KeywordType.ID).Append(".")
                    .Append("keywordnum = ? and dranerel.").Append(CharXTable).Append(KeywordType.ID).Append(".")
                    .Append(IdName).Append(" = ?");
                // keywordnum is bound before objectID, matching the order of the two ? marks.
                builder.AddParamInteger(keynum);
                builder.AddParamInteger(objectID);
                return builder.CreateOperation();
            }

            /// <summary>
            /// Gets standard insert keyword query.
            /// </summary>
            /// <param name="kwd">Keyword.</param>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal override CompiledOperation GetStandardInsertKeyword(Keyword kwd, long objectID)
            {
                // The id ? in the values list is bound to objectID before the keyword number is
                // resolved. This keeps the parameter order aligned with the text.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("insert into dranerel.").Append(CharXTable).Append(KeywordType.ID).Append(" ( ")
                    .Append(IdName).Append(", keywordnum, keysetnum ) values ( ?, ");
                builder.AddParamInteger(objectID);

                // The value is first resolved to a keywordnum. An existing char-table row is
                // reused; otherwise a new row is inserted. If that insert reports -1, the lookup
                // runs once more, and a value that still cannot be found throws
                // ApplicationException.
                long keynum = getKeywordNum(kwd, true);
                if (keynum <= 0)
                {
                    keynum = insertKwdValueIntoAlphaNumKeyTable(kwd);
                    if (keynum <= 0)
                    {
                        keynum = getKeywordNum(kwd, true);
                    }

                    if (keynum <= 0)
                    {
                        throw new ApplicationException("Failed to find keyword value " + kwd.GetValue<string>() + " in the key table for keyword type ID " + kwd.KeywordType.ID + ".");
                    }
                }

                // keysetnum is written as the literal 0, not the keyword's keyset instance ID.
                builder.Append("?, 0 )");
                builder.AddParamInteger(keynum);

                return builder.CreateOperation();
            }
            #endregion

            #region Helpers

            private long insertKwdValueIntoAlphaNumKeyTable(Keyword kwd)
            {
                // Any exception in this block, including the refusal for synonym types, is
                // swallowed and turned into -1, which the caller treats as a cue to look the value
                // up again. The new keywordnum comes from KeyGenerator with LegacyKeys.KeyTable.
                try
                {
                    if (kwd.KeywordType.IsSynonym)
                    {
                        throw new InvalidOperationException("Cannot insert values for synonym keyword types");
                    }
                    // insert value into alphanum key table
                    long keyNum = KeyGenerator.GenerateLegacyKey(KeywordDataAccess.DataSourceName, LegacyKeys.KeyTable);
                    KeywordOperationBuilder builder = new KeywordOperationBuilder();
                    builder.Append("insert into dranerel.").Append(CharTable).Append(KeywordType.ID);
                    builder.Append(" ( keywordnum, keyvaluechar ) values ( ? ,? )");
                    builder.AddParamInteger(keyNum);
                    builder.AddParamString(kwd.GetValue<string>(kwd.KeywordType.SupportsCaseSensitiveSearching ? KeywordEncryption.CaseSensitive : KeywordEncryption.CaseInsensitive), kwd.KeywordType);
                    // The insert runs right away on its own DataOperation, before the
                    // cross-reference insert that the caller returns is executed.
                    KeywordDataAccess.ExecuteNonQuery(builder.CreateOperation());
                    return keyNum;
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Gets keyword num by value.
            /// </summary>
            /// <param name="kwd">Keyword.</param>
            /// <param name="forInsert">For insert/ update.</param>
            /// <returns>Keyword num in key table.</returns>
            protected virtual long getKeywordNum(Keyword kwd, bool forInsert)
            {
                // forInsert picks the current value for inserts or the old value for deletes. The
                // encryption mode is case-sensitive only when the type supports case-sensitive
                // searching.
                String keyValue = forInsert ? kwd.GetValue<string>(kwd.KeywordType.SupportsCaseSensitiveSearching ? KeywordEncryption.CaseSensitive : KeywordEncryption.CaseInsensitive) : kwd.GetOldValue<string>(
                                      kwd.KeywordType.SupportsCaseSensitiveSearching ? KeywordEncryption.CaseSensitive : KeywordEncryption.CaseInsensitive);

                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                // The database narrows the rows by keyvaluechar equality. The loop below then
                // picks the row.
                builder.Append(
                    "select kt.keywordnum, kt.keyvaluechar from dranerel.")
                    .Append(CharTable)
                    .Append(KeywordType.ID)
                    .Append(" kt where kt.keyvaluechar = ?");
                builder.AddParamString(keyValue, kwd.KeywordType);
                DataObjectList<keytablechar> keyTableChars = this.KeywordDataAccess.SelectTable<keytablechar>(builder.CreateOperation());
                long keyNum = 0;

                // Rows are checked in the order returned, and the first accepted one wins.
                for (int i = 0; i < keyTableChars.Count; i++)
                {
                    keytablechar kwdVal = keyTableChars[i];
                    // Trailing whitespace on the stored value is trimmed before comparing, so a
                    // stored "Abc  " compares as "Abc".
                    String trimmedString = kwdVal.keyvaluechar.TrimEnd();
                    // For types that are not case-sensitive, the first row is accepted.
                    // Case-sensitive types need String.Compare with case honoured to return 0:
                    // "Abc" matches a stored "Abc  " but not "ABC".
                    if (!kwd.KeywordType.CaseSensitive || String.Compare(trimmedString, keyValue, false) == 0)
                    {
                        keyNum = kwdVal.keywordnum;
                        break;
                    }
                }
                // 0 means no row matched. Callers treat any value of 0 or below as not found.
                return keyNum;
            }
            #endregion
        }
        #endregion

        #region Alpha Numeric Keyword Query Builder - Case Insensitive Search
        /// <summary>
        /// Handles AlphaNumericCSInsensitiveSearch types, whose char table holds both keyvaluechar
        /// and keyvaluecharcs. The inherited deletes call getKeywordNum virtually, so they use this
        /// class's lookup.
        /// </summary>
        private class AlphaNumericCSInsensitiveSearchStringBuilder : AlphaNumericStringBuilder
        {
            internal AlphaNumericCSInsensitiveSearchStringBuilder(KeywordDataAccess da, IKeywordType keywordType, KeyQueryType queryType) : base(da, keywordType, queryType)
            {
            }

            #region Standard Delete/Insert

            /// <summary>
            /// Gets alphanumeric keyword query.
            /// </summary>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal override CompiledOperation GetStandardSelect(long objectID)
            {
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                // Both value forms are returned: keyvaluechar and keyvaluecharcs.
                builder.Append("select Tbl.keywordnum, keysetnum, keyvaluechar, keyvaluecharcs");
                if (KeywordType.IsSynonym)
                {
                    builder.Append(", lcid");
                }
                builder.Append(" from dranerel.").Append(CharXTable).Append(KeywordType.ID);
                builder.Append(" XTbl, dranerel.").Append(CharTable).Append(KeywordType.ID);
                builder.Append(" Tbl where XTbl.").Append(IdName).Append(" = ? and XTbl.keywordnum = Tbl.keywordnum ");

                builder.AddParamInteger(objectID);

                if (KeywordType.IsSynonym)
                {
                    builder.Append("and (Tbl.lcid = ? or Tbl.lcid = ? or Tbl.lcid = ?) ");
                    long lcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
                    long lcidNeutral = System.Threading.Thread.CurrentThread.CurrentCulture.Parent.LCID;
                    long lcidSys = SystemLocaleInfo.GetSystemLocaleInfo(KeywordDataAccess.DataSourceName).PrimaryLCID;
                    builder.AddParamInteger(lcid);
                    builder.AddParamInteger(lcidNeutral);
                    builder.AddParamInteger(lcidSys);
                }

                return builder.CreateOperation();
            }

            /// <summary>
            /// Gets standard insert keyword query.
            /// </summary>
            /// <param name="kwd">Keyword.</param>
            /// <param name="objectID">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            internal override CompiledOperation GetStandardInsertKeyword(Keyword kwd, long objectID)
            {
                // This override repeats the base flow, but it resolves through this class's own
                // private insert helper. The base's private helper is not reachable here.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("insert into dranerel.").Append(CharXTable).Append(KeywordType.ID).Append(" ( ")
                    .Append(IdName).Append(", keywordnum, keysetnum ) values ( ?, ");
                builder.AddParamInteger(objectID);

                // The same lookup, insert, lookup-again sequence as the base insert, using the
                // comparison rules of the override below.
                long keynum = getKeywordNum(kwd, true);
                if (keynum <= 0)
                {
                    keynum = insertKwdValueIntoAlphaNumKeyTable(kwd);
                    if (keynum <= 0)
                    {
                        keynum = getKeywordNum(kwd, true);
                    }

                    if (keynum <= 0)
                    {
                        throw new ApplicationException("Failed to find keyword value " + kwd.GetValue<string>() +
                                                       " in the key table for keyword type ID " +
                                                       kwd.KeywordType.ID + ".");
                    }
                }

                builder.Append("?, 0 )");
                builder.AddParamInteger(keynum);

                return builder.CreateOperation();
            }

            #endregion

            #region Private Helpers
            /// <summary>
            /// Like the base helper, any exception yields -1, and synonym types are refused.
            /// </summary>
            private long insertKwdValueIntoAlphaNumKeyTable(Keyword kwd)
            {
                try
                {
                    if (kwd.KeywordType.IsSynonym)
                    {
                        throw new InvalidOperationException("Cannot insert values for synonym keyword types");
                    }
                    // insert value into alphanum key table
                    long keyNum = KeyGenerator.GenerateLegacyKey(KeywordDataAccess.DataSourceName, LegacyKeys.KeyTable);
                    KeywordOperationBuilder builder = new KeywordOperationBuilder();
                    builder.Append("insert into dranerel.").Append(CharTable).Append(KeywordType.ID);
                    // keyvaluechar receives the case-insensitive form and keyvaluecharcs the
                    // case-sensitive form, in that parameter order.
                    builder.Append(" ( keywordnum, keyvaluechar, keyvaluecharcs ) values ( ? ,? , ?) ");
                    builder.AddParamInteger(keyNum);
                    builder.AddParamString(kwd.GetValue<string>(KeywordEncryption.CaseInsensitive), kwd.KeywordType);
                    builder.AddParamString(kwd.GetValue<string>(KeywordEncryption.CaseSensitive), kwd.KeywordType);
                    KeywordDataAccess.ExecuteNonQuery(builder.CreateOperation());
                    return keyNum;
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Gets the keyword number.
            /// </summary>
            /// <param name="kwd">Keyword.</param>
            /// <param name="forInsert">For insert/ update.</param>
            /// <returns>Keyword num in key table.</returns>
            protected override long getKeywordNum(Keyword kwd, bool forInsert)
            {
                // The database filter uses the same value choice as the base: the current or old
                // value, with the encryption mode following SupportsCaseSensitiveSearching.
                String keyValue = forInsert ? kwd.GetValue<string>(kwd.KeywordType.SupportsCaseSensitiveSearching ? KeywordEncryption.CaseSensitive : KeywordEncryption.CaseInsensitive) : kwd.GetOldValue<string>(
                                      kwd.KeywordType.SupportsCaseSensitiveSearching ? KeywordEncryption.CaseSensitive : KeywordEncryption.CaseInsensitive);

                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                // The filter is on keyvaluechar, while the comparison in the loop uses
                // keyvaluecharcs.
                builder.Append(
                    "select kt.keywordnum, kt.keyvaluechar, kt.keyvaluecharcs from dranerel.")
                    .Append(CharTable)
                    .Append(KeywordType.ID)
                    .Append(" kt where kt.keyvaluechar = ?");
                builder.AddParamString(keyValue, kwd.KeywordType);
                DataObjectList<keytablecharcs> keyTableChars = this.KeywordDataAccess.SelectTable<keytablecharcs>(builder.CreateOperation());
                long keyNum = 0;

                for (int i = 0; i < keyTableChars.Count; i++)
                {
                    keytablecharcs kwdVal = keyTableChars[i];
                    // The stored case-sensitive form is trimmed of trailing whitespace. The
                    // keyword's case-sensitive form is taken again for every row.
                    String trimmedString = kwdVal.keyvaluecharcs.TrimEnd();
                    String keyValueCS = forInsert ? kwd.GetValue<string>(KeywordEncryption.CaseSensitive) : kwd.GetOldValue<string>(KeywordEncryption.CaseSensitive);
                    // A row is skipped only when the type is case-sensitive and the forms differ.
                    // Case is ignored in that comparison only for synonym inserts. Otherwise the
                    // first row is taken.
                    if (kwd.KeywordType.CaseSensitive &&
                        String.Compare(trimmedString, keyValueCS, forInsert && kwd.KeywordType.IsSynonym) != 0)
                    {
                        continue;
                    }

                    keyNum = kwdVal.keywordnum;
                    break;
                }
                // 0 is returned when every row was skipped or none came back.
                return keyNum;
            }
            #endregion
        }

        #endregion

        #region Keyword Record Query Builder

        /// <summary>
        /// Used to build keyword record queries depending on the storage type of the record.
        /// </summary>
        private abstract class KeywordRecordQueryBuilder
        {
            /// <summary>
            /// These are set by the base constructor. Subclasses add their own table prefix on top
            /// of them.
            /// </summary>
            protected KeywordRecordType KeywordRecordType;
            protected KeywordDataAccess KeywordDataAccess;
            protected string IdName;

            /// <summary>
            /// Each storage type builds its own load, delete and write statements. MIKG GetInsert
            /// may return null.
            /// </summary>
            internal abstract CompiledOperation LoadRecords(long objectId);

            internal abstract CompiledOperation GetDeleteByType(long objectId);

            internal abstract CompiledOperation GetDelete(KeywordRecord kwdRec, long objectID);

            internal abstract CompiledOperation GetInsert(KeywordRecord kwdRec, long objectID, DateTime objectDate);

            internal abstract CompiledOperation GetUpdate(KeywordRecord kwdRec, long objectID, DateTime objectDate);

            /// <summary>
            /// Gets the builder for the storage type of the keyword record type.
            /// </summary>
            /// <param name="kda">Keyword data access.</param>
            /// <param name="kt">Keyword record type.</param>
            /// <param name="type">The type (document vs. folder, etc.)</param>
            /// <returns>A keyword record query builder.</returns>
            internal static KeywordRecordQueryBuilder GetBuilder(KeywordDataAccess kda, KeywordRecordType kt, KeyQueryType type)
            {
                // SingleInstance maps to the SIKG builder and MultiInstance to the MIKG builder.
                switch (kt.Type)
                {
                    case KeywordStorageType.SingleInstance:
                        return new SIKGKeywordRecordQueryBuilder(kda, kt, type);
                    case KeywordStorageType.MultiInstance:
                        return new MIKGKeywordRecordQueryBuilder(kda, kt, type);
                }

                // Any other storage type throws InvalidOperationException naming that type.
                throw new InvalidOperationException(kt.Type.ToString() + " is invalid for this Builder");
            }

            internal KeywordRecordQueryBuilder(KeywordDataAccess kda, KeywordRecordType kt, KeyQueryType queryType)
            {
                KeywordDataAccess = kda;
                KeywordRecordType = kt;
                // Only the id column is resolved here. Each subclass resolves its record table
                // prefix in its own constructor.
                IdName = GetKeyQueryPrefix(queryType, KeyQueryPrefix.IdName);
            }

            /// <summary>
            /// Gets the delete all records of the type query.
            /// </summary>
            /// <param name="tablePrefix">Table prefix.</param>
            /// <param name="objectId">The object ID (ex: document ID)</param>
            /// <returns>The compiled operation.</returns>
            protected CompiledOperation GetDeleteByType(string tablePrefix, long objectId)
            {
                // Removes every row of the record table for the object. Subclasses pass their
                // table prefix.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("delete from dranerel.").Append(tablePrefix).Append(KeywordRecordType.ID)
                    .Append(" where dranerel.").Append(tablePrefix).Append(KeywordRecordType.ID).Append(".")
                    .Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectId);
                return builder.CreateOperation();
            }

            /// <summary>
            /// The caller must already have written "insert into &lt;table&gt; ( " plus the id
            /// column, and for MIKG ", recordnum". This method appends the rest of the column list,
            /// closes it, and writes the values. Example with IdName itemnum, SingleInstance,
            /// IncludeDate, Float type 3 and specific-currency type 4: "( itemnum, itemdate, kg3,
            /// kg4, cf4 ) values ( ?, ?, ?, ?, ? )".
            /// </summary>
            protected void appendInsertKwdRecColumns(KeywordOperationBuilder builder, KeywordRecord kwdRec, long itemID, DateTime itemDate)
            {
                if (KeywordRecordType.IncludeDate)
                {
                    builder.Append(", itemdate");
                }

                // Each keyword type gets a kg column. Specific currency adds cf and the
                // case-insensitive-search kinds add kgcs. appendRecordKeywordsToQuery walks the
                // same list and emits the same extra placeholders, which keeps columns and values
                // aligned.
                foreach (KeywordType kt in KeywordRecordType.KeywordTypes)
                {
                    builder.Append(", ");
                    switch (kt.DataType)
                    {
                        case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                        {
                            builder.Append("kg").Append(kt.ID);
                            builder.Append(", cf").Append(kt.ID);
                            break;
                        }
                        case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                        case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                        {
                            builder.Append("kg").Append(kt.ID);
                            builder.Append(", kgcs").Append(kt.ID);
                            break;
                        }
                        default:
                        {
                            builder.Append("kg").Append(kt.ID);
                            break;
                        }
                    }
                }

                // The first value is always the object ID.
                builder.Append(" ) values ( ?");
                builder.AddParamInteger(itemID);

                // The record number is bound only for MultiInstance records, matching the
                // recordnum column that MIKG GetInsert adds. The test uses the record's own Type.
                if (kwdRec.Type == KeywordStorageType.MultiInstance)
                {
                    builder.Append(", ?");
                    builder.AddParamInteger(kwdRec.ID);
                }

                if (KeywordRecordType.IncludeDate)
                {
                    builder.Append(", ?");
                    builder.AddParamDate(itemDate);
                }

                // Passing false produces ", ?" placeholders, one per column listed above.
                appendRecordKeywordsToQuery(builder, kwdRec, false);
                builder.Append(" )");
            }

            /// <summary>
            /// For each keyword type of the record type, takes the first keyword of that type in
            /// the record and writes ", kgN = ?" for an update or ", ?" for an insert, plus that
            /// type's parameters. Only the first keyword of each type is written.
            /// </summary>
            protected void appendRecordKeywordsToQuery(KeywordOperationBuilder builder, KeywordRecord kwdRec, bool isUpdateQry)
            {
                KeywordList keywords = kwdRec.Keywords;
                foreach (KeywordType kt in kwdRec.KeywordRecordType.KeywordTypes)
                {
                    KeywordList keywordsOfType = keywords.GetKeywordsOfType(kt);
                    Keyword kwd;
                    // The return value is ignored. The helpers below treat a null kwd the same way
                    // as a blank keyword.
                    EnumerableUtils.TryGetFirstItem<Keyword>(keywordsOfType, out kwd);

                    if (isUpdateQry)
                    {
                        builder.Append(", kg").Append(kt.ID).Append(" = ?");
                    }
                    else
                    {
                        builder.Append(", ?");
                    }

                    // Every case binds the kg value first. Kinds with a second column then append
                    // its placeholder and bind it.
                    switch (kt.DataType)
                    {
                        case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                        {
                            decimal? currencyValue;
                            long? currencyFormat;
                            // A single call yields both the value and the format, so blank and
                            // null handling stays consistent between kg and cf.
                            getKeywordValueAndCurrency<decimal>(kt, kwd, out currencyValue, out currencyFormat);
                            builder.AddParamDecimal(currencyValue);
                            if (isUpdateQry)
                            {
                                builder.Append(", cf").Append(kt.ID).Append(" = ?");
                            }
                            else
                            {
                                builder.Append(", ?");
                            }
                            builder.AddParamInteger(currencyFormat);
                            break;
                        }
                        case KeywordDataType.LargeNumeric:
                        case KeywordDataType.Currency:
                        {
                            decimal? decimalValue;
                            getKeywordValueAndCurrency<decimal>(kt, kwd, out decimalValue);
                            builder.AddParamDecimal(decimalValue);
                            break;
                        }
                        case KeywordDataType.SmallNumeric:
                        {
                            long? longValue;
                            getKeywordValueAndCurrency<long>(kt, kwd, out longValue);
                            builder.AddParamInteger(longValue);
                            break;
                        }
                        case KeywordDataType.Float:
                        {
                            double? floatValue;
                            getKeywordValueAndCurrency<double>(kt, kwd, out floatValue);
                            builder.AddParamFloat(floatValue);
                            break;
                        }
                        case KeywordDataType.Date:
                        case KeywordDataType.DateTime:
                        {
                            DateTime? dateValue;
                            getKeywordValueAndCurrency<DateTime>(kt, kwd, out dateValue);
                            // Only single-instance records adjust dates here. Multi-instance
                            // records bind the value as it is at the bottom of this case.
                            if (KeywordRecordType.Type == KeywordStorageType.SingleInstance)
                            {
                                if (dateValue.HasValue)
                                {
                                    DateTime date = dateValue.Value;
                                    // checkDateForNullValueAndModify moves a date that
                                    // BelviZaEmptyTime.IsBelviZaNull reports by 12 hours before it
                                    // is bound.
                                    checkDateForNullValueAndModify(ref date);
                                    builder.AddParamDate(date);
                                    break;
                                }

                                // A blank date in a record type that forbids nulls is stored as
                                // BelviZaEmptyTime.Value. In that case getKeywordValueAndCurrency
                                // returned null for the date.
                                if (!KeywordRecordType.AllowNulls)
                                {
                                    builder.AddParamDate(BelviZaEmptyTime.Value);
                                    break;
                                }
                            }

                            // This binds a possibly null date. It covers multi-instance records
                            // and single-instance records that allow nulls.
                            builder.AddParamDate(dateValue);
                            break;
                        }
                        case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                        case KeywordDataType.AlphaNumericCSInsensitiveSearch_SingleTable:
                        {
                            string caseSensitiveValue = getKeywordValue(kwd, KeywordEncryption.CaseSensitive);
                            string caseInsensitiveValue = getKeywordValue(kwd, KeywordEncryption.CaseInsensitive);
                            // The case-insensitive form is uppercased with the current culture
                            // before it goes to kgN. The case-sensitive form goes unchanged to
                            // kgcsN.
                            builder.AddParamString(caseInsensitiveValue != null ? caseInsensitiveValue.ToUpper() : null, kt);
                            if (isUpdateQry)
                            {
                                builder.Append(", kgcs").Append(kt.ID).Append(" = ?");
                            }
                            else
                            {
                                builder.Append(", ?");
                            }
                            builder.AddParamString(caseSensitiveValue, kt);
                            break;
                        }
                        default:
                        {
                            // Remaining string kinds bind the case-sensitive form. Blank keywords
                            // become null or an empty string, depending on AllowNulls.
                            string value = getKeywordValue(kwd);
                            builder.AddParamString(value, kt);
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// This overload is for types without a currency format; the format output is
            /// discarded.
            /// </summary>
            private void getKeywordValueAndCurrency<T>(KeywordType kt, Keyword kwd, out T? kwdValue) where T : struct
            {
                long? currencyFrmt;
                getKeywordValueAndCurrency<T>(kt, kwd, out kwdValue, out currencyFrmt);
            }

            /// <summary>
            /// A non-blank keyword yields its value (read in CaseSensitive mode) and its currency
            /// format ID, or 0 when it has none.
            /// </summary>
            private void getKeywordValueAndCurrency<T>(KeywordType kt, Keyword kwd, out T? kwdValue, out long? currencyFrmt) where T : struct
            {
                if (kwd != null && !kwd.IsBlank)
                {
                    kwdValue = kwd.GetValue<T>(KeywordEncryption.CaseSensitive);
                    currencyFrmt = kwd.HasCurrencyFormat ? kwd.CurrencyFormatID : 0;
                    return;
                }

                // A blank or missing keyword in a record type that allows nulls yields null for
                // both value and format.
                if (KeywordRecordType.AllowNulls)
                {
                    kwdValue = null;
                    currencyFrmt = null;
                    return;
                }

                // With nulls forbidden, the format becomes 0, numeric kinds get default(T) (for
                // example 0m for decimal), and dates get null, which the caller replaces for
                // single-instance records.
                currencyFrmt = 0;
                switch (kt.DataType)
                {
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        kwdValue = null;
                        return;
                    case KeywordDataType.LargeNumeric:
                    case KeywordDataType.Currency:
                    case KeywordDataType.Float:
                    case KeywordDataType.SmallNumeric:
                    case KeywordDataType.UFormatCurrencyWithSpecificCurrencyFormat:
                        kwdValue = default(T);
                        return;
                }

                // String kinds are not handled here and throw NotSupportedException.
                throw new NotSupportedException("Use getKeywordValue() for alpha numeric keywords.");
            }

            /// <summary>
            /// Defaults to the case-sensitive form, which the default case of
            /// appendRecordKeywordsToQuery binds.
            /// </summary>
            private string getKeywordValue(Keyword kwd)
            {
                return getKeywordValue(kwd, KeywordEncryption.CaseSensitive);
            }

            /// <summary>
            /// A non-blank keyword yields its string in the requested mode.
            /// </summary>
            private string getKeywordValue(Keyword kwd, KeywordEncryption encryptionMode)
            {
                if (kwd != null && !kwd.IsBlank)
                {
                    return kwd.GetValue<string>(encryptionMode);
                }

                if (KeywordRecordType.AllowNulls)
                {
                    return null;
                }

                // With nulls forbidden, a blank keyword becomes string.Empty instead of null.
                return string.Empty;
            }
        }

        #endregion

        #region MIKG Keyword Record Query Builder

        /// <summary>
        /// Multi-instance records can have several rows per object, told apart by recordnum.
        /// GetInsert generates the record ID and stores it on the record.
        /// </summary>
        private class MIKGKeywordRecordQueryBuilder : KeywordRecordQueryBuilder
        {
            private string _mikgTable;

            internal MIKGKeywordRecordQueryBuilder(KeywordDataAccess kda, KeywordRecordType kt, KeyQueryType queryType) : base(kda, kt, queryType)
            {
                // The table prefix is resolved from the folder or document row, like every other
                // prefix.
                _mikgTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.MikgTable);
            }

            override internal CompiledOperation LoadRecords(long objectId)
            {
                KeywordOperationBuilder builder = new KeywordOperationBuilder();

                builder.Append("select * from dranerel.").Append(_mikgTable).Append(KeywordRecordType.ID);
                builder.Append(" kgd where kgd.").Append(IdName).Append(" = ?");
                // Rows come back ordered by recordnum, so the record list has a stable order.
                builder.Append(" order by kgd.recordnum");
                builder.AddParamInteger(objectId);

                return builder.CreateOperation();
            }

            override internal CompiledOperation GetDeleteByType(long objectId)
            {
                return GetDeleteByType(_mikgTable, objectId);
            }

            /// <summary>
            /// Deletes the one row matching both the object and the record number.
            /// </summary>
            override internal CompiledOperation GetDelete(KeywordRecord kwdRec, long objectID)
            {
                KeywordOperationBuilder builder = new KeywordOperationBuilder();

                builder.Append("delete from dranerel.").Append(_mikgTable).Append(KeywordRecordType.ID);
                builder.Append(" where dranerel.").Append(_mikgTable).Append(KeywordRecordType.ID);
                builder.Append(".").Append(IdName).Append(" = ?");
                builder.Append(" and dranerel.").Append(_mikgTable).Append(KeywordRecordType.ID);
                builder.Append(".recordnum = ?");
                builder.AddParamInteger(objectID);
                // The record ID is bound before the next line overwrites it. AddParamInteger takes
                // a long value, so the parameter keeps the original number.
                builder.AddParamInteger(kwdRec.ID);

                kwdRec.ID = -2; // mark for deletion

                return builder.CreateOperation();
            }

            override internal CompiledOperation GetInsert(KeywordRecord kwdRec, long objectID, DateTime objectDate)
            {
                // A blank record produces no statement; null goes back to InsertKeywordRecord.
                if (!kwdRec.IsBlank)
                {
                    // The new record number comes from KeyGenerator with LegacyKeys.KeyGroup and
                    // is written onto kwdRec before the insert runs. Later updates and deletes of
                    // this record then target that recordnum.
                    kwdRec.ID = KeyGenerator.GenerateLegacyKey(KeywordDataAccess.DataSourceName, LegacyKeys.KeyGroup);

                    KeywordOperationBuilder builder = new KeywordOperationBuilder();

                    builder.Append("insert into dranerel.").Append(_mikgTable).Append(KeywordRecordType.ID).Append(" ( ");
                    builder.Append(IdName).Append(", recordnum");

                    // The caller's column list stops after recordnum, as appendInsertKwdRecColumns
                    // expects.
                    appendInsertKwdRecColumns(builder, kwdRec, objectID, objectDate);

                    return builder.CreateOperation();
                }
                return null;
            }

            override internal CompiledOperation GetUpdate(KeywordRecord kwdRec, long objectID, DateTime objectDate)
            {
                // The SET list rewrites the id and record number with the same values the WHERE
                // clause matches on.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("update dranerel.").Append(_mikgTable).Append(KeywordRecordType.ID);
                builder.Append(" set ").Append(IdName).Append(" = ?, recordnum = ?");
                builder.AddParamInteger(objectID);
                builder.AddParamInteger(kwdRec.ID);

                if (KeywordRecordType.IncludeDate)
                {
                    builder.Append(", itemdate = ?");
                    builder.AddParamDate(objectDate);
                }

                // Keyword assignments follow the fixed ones and carry their own parameters, which
                // come before the WHERE parameters.
                appendRecordKeywordsToQuery(builder, kwdRec, true);

                // The WHERE parameters are bound last, in the same order as their ? marks: object
                // ID, then record number.
                builder.Append(" where ").Append(IdName).Append(" = ? and recordnum = ?");
                builder.AddParamInteger(objectID);
                builder.AddParamInteger(kwdRec.ID);

                return builder.CreateOperation();
            }
        }

        #endregion

        #region SIKG Keyword Record Query Builder

        /// <summary>
        /// Single-instance records are identified by the object ID alone; their table has no
        /// recordnum column.
        /// </summary>
        private class SIKGKeywordRecordQueryBuilder : KeywordRecordQueryBuilder
        {
            private string _sikgTable;

            internal SIKGKeywordRecordQueryBuilder(KeywordDataAccess kda, KeywordRecordType kt, KeyQueryType queryType) : base(kda, kt, queryType)
            {
                // The same prefix lookup as the multi-instance builder, but for the
                // single-instance table.
                _sikgTable = GetKeyQueryPrefix(queryType, KeyQueryPrefix.SikgTable);
            }

            override internal CompiledOperation LoadRecords(long objectId)
            {
                KeywordOperationBuilder builder = new KeywordOperationBuilder();

                // No ordering is applied, since rows are not told apart by a record number.
                builder.Append("select * from dranerel.").Append(_sikgTable).Append(KeywordRecordType.ID);
                builder.Append(" kgd where kgd.").Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectId);

                return builder.CreateOperation();
            }

            override internal CompiledOperation GetDeleteByType(long objectId)
            {
                return GetDeleteByType(_sikgTable, objectId);
            }

            /// <summary>
            /// kwdRec is not used here. The statement removes every row of the table for the
            /// object.
            /// </summary>
            override internal CompiledOperation GetDelete(KeywordRecord kwdRec, long objectID)
            {
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("delete from dranerel.").Append(_sikgTable).Append(KeywordRecordType.ID);
                builder.Append(" where dranerel.").Append(_sikgTable).Append(KeywordRecordType.ID);
                builder.Append(".").Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectID);

                return builder.CreateOperation();
            }

            /// <summary>
            /// The column list starts with the id column only. appendInsertKwdRecColumns adds the
            /// record ID only for MultiInstance records.
            /// </summary>
            override internal CompiledOperation GetInsert(KeywordRecord kwdRec, long objectID, DateTime objectDate)
            {
                KeywordOperationBuilder builder = new KeywordOperationBuilder();

                builder.Append("insert into dranerel.").Append(_sikgTable).Append(KeywordRecordType.ID).Append(" ( ");
                builder.Append(IdName);

                // The record ID is not generated here, unlike the multi-instance insert.
                appendInsertKwdRecColumns(builder, kwdRec, objectID, objectDate);

                return builder.CreateOperation();
            }

            override internal CompiledOperation GetUpdate(KeywordRecord kwdRec, long objectID, DateTime objectDate)
            {
                // Only the id is set, plus the optional item date and the keyword columns. The
                // WHERE clause matches on the object ID alone.
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                builder.Append("update dranerel.").Append(_sikgTable).Append(KeywordRecordType.ID);
                builder.Append(" set ").Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectID);

                if (KeywordRecordType.IncludeDate)
                {
                    builder.Append(", itemdate = ?");
                    builder.AddParamDate(objectDate);
                }

                appendRecordKeywordsToQuery(builder, kwdRec, true);

                builder.Append(" where ").Append(IdName).Append(" = ?");
                builder.AddParamInteger(objectID);

                return builder.CreateOperation();
            }
        }

        #endregion

        #region Standard Keyword

        /// <summary>
        /// Returns the standard value of the specified keyword.
        /// </summary>
        /// <param name="requestedKeywordTypes">The keyword types.</param>
        /// <param name="type">The type (document vs. folder, etc.)</param>
        /// <param name="id">The object ID (ex: document id).</param>
        /// <returns>The keyword for the type, blank if it doesn't exist.</returns>
        public KeywordList LoadStandardKeywordTypes(KeywordTypeList requestedKeywordTypes, KeyQueryType type, long id)
        {
            // All requested types are read in a single round trip through the merged UNION ALL
            // statement.
            MassStandardKeywordLoaderBuilder builder = new MassStandardKeywordLoaderBuilder(this, requestedKeywordTypes, type);
            CompiledOperation sql = builder.GetStandardSelect(id);
            DataOperation dataOp = NewDataOperation();
            // The builder itself is handed over on Tag. This gives the list access to members such
            // as GetIndexForDataType and KeywordTypes.
            dataOp.Tag = builder;
            // The rows are turned into keywords using this data source's name.
            return dataOp.SelectList<MassStandardKeywordLoaderList>(sql).GetKeywords(this.DataSourceName);
        }

        /// <summary>
        /// Returns the standard keyword value of the specified keyword.
        /// </summary>
        /// <param name="keywordType">Keyword type</param>
        /// <param name="type">The type (document vs. folder, etc.)</param>
        /// <param name="id">The object ID (ex: document id).</param>
        /// <returns>The keyword for the type, blank if it doesn't exist.</returns>
        public KeywordList LoadStandardKeywordByType(KeywordType keywordType, KeyQueryType type, long id)
        {
            // A single type is read with the builder that matches its data type, and that
            // statement must run on a sustained connection.
            CompiledOperation sql = createSqlStringsForKeywordTypes(keywordType, type, id);
            KeywordList kwdList = loadStandardKeywords(keywordType, sql);

            return kwdList;
        }

        /// <summary>
        /// Create the select statement to retrieve the keyword.
        /// </summary>
        /// <param name="keywordType">The keyword type.</param>
        /// <param name="queryType">The type (document vs. folder, etc.)</param>
        /// <param name="id">The object ID (ex: document id).</param>
        /// <returns>CompiledOperation</returns>
        private CompiledOperation createSqlStringsForKeywordTypes(KeywordType keywordType, KeyQueryType queryType, long id)
        {
            // For the multi-table alphanumeric kinds this returns the cross-reference join. For
            // all other kinds it is a plain select from the non-char table.
            StandardKeywordQueryBuilder builder = GetBuilder(keywordType, queryType);
            return builder.GetStandardSelect(id);
        }

        /// <summary>
        /// Load a particular keyword value.
        /// </summary>
        /// <param name="keywordType">Keyword type</param>
        /// <param name="cop">The SQL</param>
        /// <returns>KeywordList</returns>
        private KeywordList loadStandardKeywords(KeywordType keywordType, CompiledOperation cop)
        {
            // This throws before any SQL runs unless a sustained connection is held, for example
            // through ObtainSustainedConnection.
            if (!this.Database.IsSustainedConnection)
             {
                 throw new InvalidOperationException(
                    "Standard Keywords should be loaded with a sustained connection.");
             }

            // The keyword type goes on Tag so the list it fills has the type alongside the rows.
            DataOperation dataOp = NewDataOperation();
            dataOp.Tag = keywordType;

            return dataOp.SelectList<KeywordList>(cop);
        }

        /// <summary>
        /// Deletes the specified keyword from the object on the hard drive.
        /// </summary>
        /// <param name="keyword">Keyword.</param>
        /// <param name="qryType">The type (document vs. folder, etc.)</param>
        /// <param name="objectID">The object ID (ex: document id).</param>
        public void DeleteKeyword(Keyword keyword, KeyQueryType qryType, long objectID)
        {
            // A new keyword was never stored, so there is no row to remove.
            if (keyword.IsNew)
            {
                return;
            }

            // The delete matches on the keyword's old value, so it has to run before that value is
            // replaced.
            StandardKeywordQueryBuilder builder = GetBuilder(keyword.KeywordType, qryType);
            NewDataOperation().ExecuteNonQuery(builder.GetStandardDeleteKeyword(keyword, objectID));
        }

        /// <summary>
        /// Inserts the specified keyword into the object on the hard drive.
        /// </summary>
        /// <param name="kwd">Keyword.</param>
        /// <param name="qryType">The type (document vs. folder).</param>
        /// <param name="objectID">The object ID (ex: document id).</param>
        public void SaveKeyword(Keyword kwd, KeyQueryType qryType, long objectID)
        {
            try
            {
                // Blank keywords are skipped without error and their state flags are left
                // unchanged.
                if (kwd.IsBlank)
                {
                    return;
                }

                StandardKeywordQueryBuilder builder = GetBuilder(kwd.KeywordType, qryType);
                // The insert runs first, and the state below changes only if it succeeds.
                NewDataOperation().ExecuteNonQuery(builder.GetStandardInsertKeyword(kwd, objectID));
                // After a successful insert the keyword is no longer new or dirty. CopyValueToOld
                // makes the stored value the old value that later deletes match against.
                kwd.IsDirty = false;
                kwd.IsNew = false;
                kwd.CopyValueToOld();
            }
            catch (Exception ex)
            {
                // The exception is logged first. The second entry adds the keyword's details.
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);

                if (kwd != null)
                {
                    // The runtime type of the raw value goes into the log next to the keyword
                    // type.
                    string valueType = kwd.RawValue.GetType().ToString();
                    // Format placeholders: {0} is the type name, {1} the type ID, {2} the value's
                    // runtime type, {3} a newline and {4} the object ID.
                    ErrorViewerWriter.Write(0,
                        (ex.Message +
                        string.Format(
                        "{3}\tKeyword Type: '{0}' ({1}) {3}\tValue Data Type: {2} {3}\tDocument ID: {4}",
                        kwd.KeywordType.Name, kwd.KeywordType.ID.ToString(), valueType,
                        Environment.NewLine, objectID.ToString())), LogLevel.Error);
                }

                // A bare throw passes the original exception on with its stack trace after
                // logging.
                throw;
            }
        }

        /// <summary>
        /// Deletes the all keywords of the specified type from the object on the hard drive.
        /// </summary>
        /// <param name="keywordType">The keyword type.</param>
        /// <param name="queryType">The type (document vs. folder, etc.)</param>
        /// <param name="objectID">The object ID (ex: document id).</param>
        public void DeleteKeywords(IKeywordType keywordType, KeyQueryType queryType, long objectID)
        {
            // For multi-table alphanumeric kinds only the cross-reference rows are removed. Other
            // kinds lose their non-char table rows.
            StandardKeywordQueryBuilder builder = GetBuilder(keywordType, queryType);
            NewDataOperation().ExecuteNonQuery(builder.GetStandardDeleteKeywordsByType(objectID));
        }

        #endregion

        #region Keyword Records

        /// <summary>
        /// Returns the specified keyword record from the object on the hard drive.
        /// </summary>
        /// <param name="group">The keyword record type.</param>
        /// <param name="type">The type (document vs. folder, etc.)</param>
        /// <param name="objectID">The object ID (ex: document id).</param>
        /// <returns>The keyword for the type, blank if it doesn't exist.</returns>
        public KeywordRecordList LoadKeywordRecord(KeywordRecordType group, KeyQueryType type, long objectID)
        {
            // The builder is chosen by the record type's storage type. Kinds other than single or
            // multi instance throw.
            KeywordRecordQueryBuilder builder = KeywordRecordQueryBuilder.GetBuilder(this, group, type);
            DataOperation dataOp = NewDataOperation();
            // The record type goes on Tag so the record list it fills has the type alongside the
            // rows.
            dataOp.Tag = group;
            CompiledOperation cop = builder.LoadRecords(objectID);

            // Multi-instance rows come back ordered by recordnum; single-instance rows come in
            // whatever order the database returns.
            return dataOp.SelectList<KeywordRecordList>(cop);
        }

        /// <summary>
        /// Deletes the specified keyword record from the object on the hard drive.
        /// </summary>
        /// <param name="keywordRecord">Keyword record.</param>
        /// <param name="type">The type (document vs. folder, etc.)</param>
        /// <param name="id">The object ID (ex: document id).</param>
        public bool DeleteKeywordRecord(KeywordRecord keywordRecord, KeyQueryType type, long id)
        {
            // For multi-instance records, GetDelete also sets the record's ID to -2 as a side
            // effect.
            KeywordRecordQueryBuilder builder = KeywordRecordQueryBuilder.GetBuilder(this, keywordRecord.KeywordRecordType, type);
            NewDataOperation().ExecuteNonQuery(builder.GetDelete(keywordRecord, id));
            // The result is true whenever the delete runs without throwing.
            return true;
        }

        /// <summary>
        /// Inserts the specified keyword record into the object on the hard drive.
        /// </summary>
        /// <param name="kwdRec">Keyword record.</param>
        /// <param name="type">The type (document vs. folder).</param>
        /// <param name="id">The object ID (ex: document id).</param>
        /// <param name="time">Item date</param>
        public bool InsertKeywordRecord(KeywordRecord kwdRec, KeyQueryType type, long id, DateTime time)
        {
            // For multi-instance records, a non-blank record gets a new ID from GetInsert before
            // the insert runs.
            KeywordRecordQueryBuilder builder = KeywordRecordQueryBuilder.GetBuilder(this, kwdRec.KeywordRecordType, type);
            CompiledOperation sql = builder.GetInsert(kwdRec, id, time);

            // Returns false after running the insert. It returns true only when GetInsert produced
            // no statement, which happens for blank multi-instance records.
            if (sql != null)
            {
                NewDataOperation().ExecuteNonQuery(sql);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Updates the specified keyword record into the object on the hard drive.
        /// </summary>
        /// <param name="kwdRec">Keyword record.</param>
        /// <param name="type">The type (document vs. folder).</param>
        /// <param name="id">The object ID (ex: document id).</param>
        /// <param name="time">Item date</param>
        public bool UpdateKeywordRecord(KeywordRecord kwdRec, KeyQueryType type, long id, DateTime time)
        {
            // The update runs unconditionally; blank records are written with null or default
            // values by appendRecordKeywordsToQuery.
            KeywordRecordQueryBuilder builder = KeywordRecordQueryBuilder.GetBuilder(this, kwdRec.KeywordRecordType, type);
            NewDataOperation().ExecuteNonQuery(builder.GetUpdate(kwdRec, id, time));
            // This method returns false whenever the update runs without throwing.
            return false;
        }

        /// <summary>
        /// Deletes all keyword records of a specific type from the object on the hard drive.
        /// </summary>
        /// <param name="keywordRecordType">Keyword record type.</param>
        /// <param name="type">The type (document vs. folder, etc.)</param>
        /// <param name="objectID">The object ID (ex: document id).</param>
        public void DeleteKeywordRecords(KeywordRecordType keywordRecordType, KeyQueryType type, long objectID)
        {
            // Removes every record of this type for the object, from the table of its storage
            // type.
            KeywordRecordQueryBuilder builder = KeywordRecordQueryBuilder.GetBuilder(this, keywordRecordType, type);
            NewDataOperation().ExecuteNonQuery(builder.GetDeleteByType(objectID));
        }

        #endregion

        /// <summary>
        /// Update keywords of type in database.
        /// </summary>
        /// <param name="docId">The doc id.</param>
        /// <param name="kt">The kt.</param>
        /// <param name="keywords">The keywords.</param>
        internal void UpdateKeywordsOfType(long docId, KeywordType kt, KeywordList keywords)
        {
            // This always works on document tables. Multi-table alphanumeric kinds use the
            // cross-reference table; every other kind, single-table alphanumeric included, uses
            // the non-char table.
            string prefix = GetKeyQueryPrefix(KeyQueryType.Item, KeyQueryPrefix.NonCharTable);
            switch (kt.DataType)
            {
                case KeywordDataType.AlphaNumeric:
                case KeywordDataType.AlphaNumericCSInsensitiveSearch:
                    // Only the cross-reference rows are cleared. The char table values stay for
                    // reuse by keywordnum lookups.
                    prefix = GetKeyQueryPrefix(KeyQueryType.Item, KeyQueryPrefix.CharXTable);
                    break;
                default:
                    break;
            }

            // The delete and the re-inserts share one sustained connection, which is released when
            // the using block ends.
            using (ObtainSustainedConnection())
            {
                KeywordOperationBuilder builder = new KeywordOperationBuilder();
                // The literal itemnum is the id column of the document tables used here.
                builder.Append("delete from dranerel.").Append(prefix).Append(kt.ID).Append(" where itemnum = ?");
                builder.AddParamInteger(docId);
                // ExecuteScalar runs the delete; its result is not used.
                NewDataOperation().ExecuteScalar(builder.CreateOperation());

                // Each keyword goes through SaveKeyword, so blanks are skipped and insert errors
                // are logged, then thrown.
                foreach (Keyword kwd in keywords)
                {
                    SaveKeyword(kwd, KeyQueryType.Item, docId);
                }
            }
        }

        /// <summary>
        /// Returns true and adds 12 hours when BelviZaEmptyTime.IsBelviZaNull reports the date.
        /// Otherwise dt is left unchanged and false is returned. appendRecordKeywordsToQuery calls
        /// it for single-instance record dates.
        /// </summary>
        internal static bool checkDateForNullValueAndModify(ref DateTime dt)
        {
            if (BelviZaEmptyTime.IsBelviZaNull(dt))
            {
                // The shift happens through the ref parameter, so the caller's variable holds the
                // moved value.
                dt = dt.AddHours(12);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The interface's SustainConnection returns the same handle as ObtainSustainedConnection,
        /// and disposing it ends the sustained connection.
        /// </summary>
        IDisposable ILegacyKeywordDataAccess.SustainConnection() => ObtainSustainedConnection();
    }
}
