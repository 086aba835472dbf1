using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Core.Workflow.Common.Flags;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item for a custom query.
    /// </summary>
    [RepositoryItem( RepositoryItemType.CustomQuery )]
    public class CustomQuery : RepositoryItem<customquery>
    {
        /// <summary>
        /// These accessors hand the cqnum and cqname fields to the base class. They must match the
        /// CQNUM and CQNAME columns passed to the base constructor.
        /// </summary>
        private static readonly Func<customquery, Int64> fnGetID = o => o.cqnum;
        private static readonly Action<customquery, Int64> fnSetID = (o, v) => o.cqnum = v;
        private static readonly Func<customquery, String> fnGetName = o => o.cqname;
        private static readonly Action<customquery, String> fnSetName = ( o, v ) => o.cqname = v;

        /// <summary>
        /// Both lists are built on first use and then kept for the life of the item. Later changes
        /// to the token data objects will not show up in them.
        /// </summary>
        private String[] _displayColumnNameList;
        private String[] _sortColumnNameList;

        /// <summary>
        /// You should not be using this method. Use <see cref="O:CreateAsync"/> instead.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public CustomQuery( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData ) : base( repository, itemType, itemData, customquery.Columns.CQNUM, customquery.Columns.CQNAME, fnGetID, fnSetID, fnGetName, fnSetName )
        {

        }

        /// <summary>
        /// Gets the flags belonging to a custom query.
        /// </summary>
        public Int64 Flags => dataObject.cqflags;

        /// <summary>
        /// Gets whether the custom query is a workflow filter.
        /// </summary>
        public bool IsWorkflowFilter => dataObject.cqflags.IsFlagSet( CustomQueryFlags.WorkflowFilter );

        /// <summary>
        /// Gets whether the custom query uses HTML to generate the filter.
        /// </summary>
        public bool IsHTML => dataObject.cqflags.IsFlagSet( CustomQueryFlags.HTML );

        /// <summary>
        /// Gets the custom query filter, in Html format, directly stored on the custom query.
        /// </summary>
        public String FromClause => dataObject.fromclause;

        /// <summary>
        /// Gets whether the custom query is builds by document type.
        /// </summary>
        public bool IsDocumentType => dataObject.cqflags.IsFlagSet( CustomQueryFlags.DocumentType );

        /// <summary>
        /// Gets whether the custom query is builds by document type group.
        /// </summary>
        public bool IsDocumentTypeGroup => dataObject.cqflags.IsFlagSet( CustomQueryFlags.DocumentGroupType );

        /// <summary>
        /// Gets whether the custom query is builds by keyword type.
        /// </summary>
        public bool IsKeywordType => dataObject.cqflags.IsFlagSet( CustomQueryFlags.KeywordType );

        /// <summary>
        /// Gets the columns that are displayed when the custom query is rendered.
        /// </summary>
        public IEnumerable<String> DisplayColumns
        {
            // Uses double-checked locking on dgx so only one thread builds the list. The inner
            // null check stops a second thread that was waiting on the lock from building it
            // again. The array is assigned only after it is complete.
            get
            {
                if( _displayColumnNameList == null )
                {
                    lock( dgx )
                    {
                        if( _displayColumnNameList == null )
                        {
                            List<String> nameList = new List<String>();

                            foreach( cqquerytokens token in GetDataObjects<cqquerytokens>() )
                            {
                                // Only display-column tokens are collected, and they stay in the
                                // order the data objects are enumerated. If there are no such
                                // tokens, the result is an empty array, never null.
                                if( token.tokentype == (Int64) TokenType.DisplayColumn )
                                {
                                    nameList.Add( token.keyvaluechar );
                                }
                            }

                            _displayColumnNameList = nameList.ToArray();
                        }
                    }
                }

                return _displayColumnNameList;
            }
        }

        /// <summary>
        /// Gets the columns that are used when the custom query needs to sort data.
        /// </summary>
        public async Task<IEnumerable<String>> GetSortColumnsAsync()
        {
            // Unlike DisplayColumns, this cache has no lock. Concurrent first calls can each build
            // the list, and the last one to assign wins; the results are the same.
            if( _sortColumnNameList != null )
            {
                return _sortColumnNameList;
            }

            List<Tuple<Int64, String>> columnList = new List<Tuple<Int64, String>>();

            foreach( cqquerytokens token in GetDataObjects<cqquerytokens>() )
            {
                if( token.tokentype == (Int64) TokenType.Sort )
                {
                    // idchar3 holds the sort position. Convert.ToInt64 throws if it is not numeric
                    // and returns 0 if it is null.
                    Int64 columnOrder = Convert.ToInt64( token.idchar3 );

                    if( token.tokenflags.IsFlagSet( TokenFlags.KeywordColumn ) )
                    {
                        Int64 keywordId = Convert.ToInt64( token.idchar1 );
                        // For keyword columns, idchar1 holds the keyword type ID. If that keyword
                        // type cannot be resolved, the sort column is dropped silently rather than
                        // failing.
                        KeywordType keyword = await Repository.TryGetRepositoryItemAsync<KeywordType>( RepositoryItemType.KeywordType, keywordId );

                        if( keyword != null )
                        {
                            columnList.Add( new Tuple<Int64, String>( columnOrder, await keyword.GetNameAsync() ) );
                        }
                    }
                    else
                    {
                        String tableName = token.idchar1;
                        String columnName = token.idchar2;
                        String displayColumnName = String.Empty;

                        // For non-keyword columns, idchar1 is the table and idchar2 is the column.
                        // Known columns are matched case-insensitively and mapped to localized
                        // captions.
                        if( String.Equals( tableName, "itemdata", StringComparison.InvariantCultureIgnoreCase ) )
                        {
                            if( String.Equals( columnName, "itemname", StringComparison.InvariantCultureIgnoreCase ) )
                            {
                                displayColumnName = Localization.Strings.GetString( "STR_DOCUMENT_NAME" );
                            }
                            else if( String.Equals( columnName, "itemdate", StringComparison.InvariantCultureIgnoreCase ) )
                            {
                                displayColumnName = Localization.Strings.GetString( "STR_DOCUMENT_DATE" );
                            }
                            else if( String.Equals( columnName, "datestored", StringComparison.InvariantCultureIgnoreCase ) )
                            {
                                displayColumnName = Localization.Strings.GetString( "STR_DATE_STORED" );
                            }
                            else if( String.Equals( columnName, "itemnum", StringComparison.InvariantCultureIgnoreCase ) )
                            {
                                displayColumnName = Localization.Strings.GetString( "STR_DOCUMENT_HANDLE" );
                            }
                            else if( String.Equals( columnName, "usernum", StringComparison.InvariantCultureIgnoreCase ) )
                            {
                                displayColumnName = Localization.Strings.GetString( "STR_AUTHOR_ID" );
                            }
                        }
                        else if( String.Equals( tableName, "lcstate", StringComparison.InvariantCultureIgnoreCase )
                            && String.Equals( columnName, "statename", StringComparison.InvariantCultureIgnoreCase ) )
                        {
                            displayColumnName = Localization.Strings.GetString( "STR_WORKFLOW_QUEUE" );
                        }

                        // Columns with no known caption fall back to "table.column". For example,
                        // a column "amount" in table "orders" gives "orders.amount".
                        if( String.IsNullOrWhiteSpace( displayColumnName ) )
                        {
                            columnList.Add( new Tuple<Int64, String>( columnOrder, $"{tableName}.{columnName}" ) );
                        }
                        else
                        {
                            columnList.Add( new Tuple<Int64, String>( columnOrder, displayColumnName) );
                        }
                    }
                }
            }

            // OrderBy is a stable sort, so tokens with the same position keep the order they were
            // enumerated in. For example, positions 2, 1, 2 produce the second token, then the
            // first, then the third.
            _sortColumnNameList = columnList.OrderBy( o => o.Item1 ).Select( o => o.Item2 ).ToArray();
            return _sortColumnNameList;
        }

        /// <summary>
        /// Gets the <see cref="KeywordType"/> items that are associated to this <see cref="CustomQuery"/>
        /// item. This is only valid for <see cref="CustomQuery"/> items configured to be of type
        /// '<see cref="IsKeywordType"/>'.
        /// </summary>
        public IEnumerable<KeywordType> KeywordTypes => Repository.RelationshipManager.GetChildren<KeywordType>( this, RelationshipKeys.Common.CustomQuery.KeywordType );

        /// <summary>
        /// Gets whether the current user has rights to use this custom queue. Uses the results of
        /// the '<see cref="Repository.GetAllItemsAsync{T}"/>' method with a '<see cref="repositoryitemtypes"/>'
        /// value of '<see cref="RepositoryItemType.CustomQuery"/>' to determine this.
        /// </summary>
        public bool HasRightsToCurrentUser => RepositoryItemData.GetProperty( "hasRightsToUser", false );

        /// <summary>
        /// Gets all the custom queries in the system.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <param name="cancellation">Cancellation token.</param>
        /// <returns>All the custom queries in the system.</returns>
        public static Task<RepositoryItemList<CustomQuery>> GetCustomQueriesAsync( Repository repository, CancellationToken cancellation )
        {
            return repository.GetAllItemsAsync<CustomQuery>( RepositoryItemType.CustomQuery, cancellation );
        }

        /// <summary>
        /// Gets all the custom queries that the current user has rights to access.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <param name="cancellation">Cancellation token.</param>
        /// <returns>All the custom queries that the current user has rights to access.</returns>
        public static async Task<IEnumerable<CustomQuery>> GetCustomQueriesForCurrentUserAsync( Repository repository, CancellationToken cancellation )
        {
            RepositoryItemList<CustomQuery> customQueryList = await repository.GetAllItemsAsync<CustomQuery>( RepositoryItemType.CustomQuery, cancellation );
            // Filters on a per-item property that, per the summary, only the repository's get-all
            // call fills in. Items loaded any other way default to false.
            return customQueryList.Where( cq => cq.HasRightsToCurrentUser );
        }

        /// <summary>
        /// Gets all the custom queries which can only be used as workflow filters.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <returns>All the custom queries which can be used as workflow filters.</returns>
        public static async Task<IEnumerable<CustomQuery>> GetWorkflowFiltersAsync( Repository repository )
        {
            RepositoryItemList<CustomQuery> customQueryList = await repository.GetAllItemsAsync<CustomQuery>( RepositoryItemType.CustomQuery );
            // Includes items flagged as workflow filters, plus HTML queries that have a non-empty
            // FromClause. A null FromClause on an HTML query would throw here.
            return customQueryList.Where( item => item.IsWorkflowFilter || (item.IsHTML && item.FromClause.Length > 0 ) );
        }

        /// <summary>
        /// Converts an item ID into this item type.
        /// Will use cached values from the repository.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <param name="id">Item ID.</param>
        /// <param name="cancellation">Cancellation token.</param>
        /// <returns>Converted item.</returns>
        public static Task<CustomQuery> FromIDAsync( Repository repository, ItemID id, CancellationToken cancellation )
        {
            return repository.TryGetRepositoryItemAsync<CustomQuery>( id, cancellation );
        }

        /// <summary>
        /// Converts a name into this item type.
        /// Will use cached values from the repository.
        /// </summary>
        /// <param name="repository">Repository instance.</param>
        /// <param name="name">name of the item</param>
        /// <returns>Converted item.</returns>
        public static CustomQuery FromName( Repository repository, String name )
        {
            // Returns the first match only, so duplicate names resolve to a single item. Returns
            // null when no item has the name.
            if ( repository.TryGetFirstItem<CustomQuery>( name, RepositoryItemType.CustomQuery, out var item ) )
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// These values are compared against the stored tokentype numbers, so existing members must
        /// not be renumbered.
        /// </summary>
        private enum TokenType : Int64
        {
            Unknown = 0,
            FindTable = 1,
            SearchColumn = 2,
            SearchJoinTable = 3,
            ExternalJoinTable = 4,
            ExternalJoinColumn = 5,
            Keyword = 6,
            SecurityKeyword = 7,
            Sort = 8,
            DisplayColumn = 9,
            Hint = 10,
            SubClause = 11,
            KeywordSubClause = 12,
            GroupColumn = 13,
            Filter = 14,
        }

        /// <summary>
        /// These are bit masks tested against the stored tokenflags, so their values must match the
        /// stored data exactly.
        /// </summary>
        private enum TokenFlags : Int64
        {
            ForceUseOfKeyGroup = 0x01,
            AscendingSort = 0x02,
            KeywordColumn = 0x04,
            DisplayAdded = 0x08,
            OuterJoin = 0x10,
            DateTimeDisplay = 0x20,
            SelectOnly = 0x40,
            AggregateSum = 0x1000,
            AggregateCount = 0x2000,
            AggregateMin = 0x4000,
            AggregateMax = 0x8000,
            Instance = 0x10000,
            Text = 0x20000,
            Pinch = 0x40000,
        }
    }
}
