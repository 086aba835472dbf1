/*
 * Wraps one data set's repository rows (an rmdataset row, an optional rmexternaldatasetinfo row
 * and its rmdatasetvalue rows) as an editable item whose properties read and write those rows and
 * raise change notifications. The data set's kind and sort order are bits in the rmdataset flags,
 * while external connection details live in the info row, which is created on first access if
 * absent. Static factory methods allocate an id, build the rows, create the item through
 * RepositoryItemFactory, register it and queue a create command, and later edits queue update
 * commands. Values are loaded lazily into a cached list under the dgx lock, copied back into the
 * item's rows just before serialization, and dropped after a refresh or save; a save also resets
 * the password-change tracking that decides whether the plain-text password is sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a client-side repository data set item.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVDataSet)]
    [RepositoryItemDataObject(typeof(rmdataset), rmdataset.ColumnNames.PARENTID, RepositoryItemType.WVDataSet)]
    [RepositoryItemDataObject(typeof(rmexternaldatasetinfo), rmexternaldatasetinfo.ColumnNames.DATASETID, RepositoryItemType.WVDataSet)]
    [RepositoryItemDataObject(typeof(rmdatasetvalue), rmdatasetvalue.ColumnNames.DSVALUEID, RepositoryItemType.WVDataSetValue)]
    [RepositoryItemDataObject(typeof(rmdatasetvalue), rmdatasetvalue.ColumnNames.PARENTDSVALUEID, RepositoryItemType.WVDataSetValue)]
    public class WVDataSet : RepositoryItem<rmdataset>, IWVDataSet
    {
        #region Constructors

        /// <summary>
        /// Do not use directly. Use <see cref="RepositoryItemFactory" />.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public WVDataSet( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
            : base( repository, itemType, itemData, rmdataset.Columns.DATASETID, rmdataset.Columns.DATASETNAME, fnGetID, fnSetID, fnGetName, fnSetName )
        {
        }

        #endregion Constructors

        #region Public

        /// <summary>
        /// Gets or sets the ItemID of the parent data set.
        /// </summary>
        public ItemID ParentDatasetID
        {
            // Turns the raw parentid column into an ItemID of the data set type.
            get { return GetDataObjectPropertyAsItemID( RepositoryItemType.WVDataSet, dataObject.parentid ); }
            set
            {
                // The value links are reset only when SetDataObjectProperty reports that the
                // parent really changed, so assigning the same parent leaves them alone.
                if( SetDataObjectProperty( dataObject.parentid, value, v => dataObject.parentid = v, BindingEventArgs.ParentDatasetID ) )
                {
                    // The links are cleared only if the value list has already been built; if it
                    // was never read, the rows keep their parentdsvalueid.
                    if( _valueList != null )
                    {
                        // The dgx lock is the same one DatasetValues, the refresh and the
                        // post-save handler use to build or reset _valueList, so the list cannot
                        // be swapped out mid-loop.
                        lock( dgx )
                        {
                            // The links are cleared on both the cached list and the rows, so values
                            // supplied through SetDataSetValuesAsync are kept for the save.
                            foreach( WVDataSetValue listValue in _valueList )
                            {
                                listValue.dataObject.parentdsvalueid = 0;
                            }
                            foreach( rmdatasetvalue datasetValue in GetDataObjects<rmdatasetvalue>() )
                            {
                                datasetValue.parentdsvalueid = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of data set.
        /// </summary>
        public DataSetType Type
        {
            get
            {
                // The flags are tested in a fixed order, so External wins over ODBCConnection and
                // Filter if several bits are set; with none of the three set, the data set is
                // local.
                if( dataObject.flags.IsFlagSet( ExternalDatasetFlags.External ) )
                {
                    return DataSetType.ExternalDB;
                }

                if( dataObject.flags.IsFlagSet( ExternalDatasetFlags.ODBCConnection ) )
                {
                    return DataSetType.ODBCConnection;
                }

                if( dataObject.flags.IsFlagSet( ExternalDatasetFlags.Filter ) )
                {
                    return DataSetType.Filter;
                }

                return DataSetType.LocalDB;
            }
            set
            {
                // Assigning the current type does nothing and raises no notification.
                if( value != Type )
                {
                    // Only the two external kinds can be chosen here; switching to local or filter
                    // throws, and such data sets come only from CreateInternalDataSetAsync or
                    // CreateFilterDataSetAsync.
                    if( ( value == DataSetType.LocalDB ) || ( value == DataSetType.Filter ) )
                    {
                        throw new InvalidOperationException();
                    }

                    // Both connection bits are cleared first so exactly one is set afterwards; for
                    // example, moving from ODBCConnection to ExternalDB leaves External set and
                    // ODBCConnection clear, and any Filter bit is left as it was.
                    dataObject.flags &= ~( (long)( ExternalDatasetFlags.External | ExternalDatasetFlags.ODBCConnection ) );
                    dataObject.flags = dataObject.flags.SetFlag( ExternalDatasetFlags.External, value == DataSetType.ExternalDB );
                    dataObject.flags = dataObject.flags.SetFlag( ExternalDatasetFlags.ODBCConnection, value == DataSetType.ODBCConnection );
                    // The flags are written directly here, so the change notification is raised by
                    // hand.
                    OnPropertyChanged( BindingEventArgs.Type );
                }
            }
        }

        /// <summary>
        /// Gets the collection of values in this data set.
        /// </summary>
        public IEnumerable<WVDataSetValue> DatasetValues
        {
            get
            {
                // Double-checked locking: the cheap null test skips the lock once the list exists,
                // and the second test inside the lock stops two threads from both building it.
                if( _valueList == null )
                {
                    lock( dgx )
                    {
                        if( _valueList == null )
                        {
                            List<WVDataSetValue> list = new List<WVDataSetValue>();
                            // Values are ordered by sequenceid, so the list keeps the stored order
                            // no matter how the rows were loaded.
                            foreach( rmdatasetvalue obj in GetDataObjects<rmdatasetvalue>().OrderBy( o => o.sequenceid ) )
                            {
                                list.Add( new WVDataSetValue( this.Repository, obj ) );
                            }

                            // The list is published only after it is fully built, so a reader that
                            // skips the lock never sees a half-filled list.
                            _valueList = list;
                        }
                    }
                }

                // This stays the same list until SetDataSetValuesAsync replaces it or a refresh or
                // save sets it back to null.
                return _valueList;
            }
        }

        /// <summary>
        /// Exposes the ids gathered by SetDataSetValuesAsync; the set is emptied on refresh and
        /// after a save.
        /// </summary>
        internal IEnumerable<long> DataIdsToUpdateExistingValues => _dataIdsToUpdateExistingValues;

        /// <summary>
        /// Gets or sets the name of an external table.
        /// </summary>
        public string ExternalTableName
        {
            // Reading through GetExternalDataSetInfo adds an empty info row to a data set that has
            // none, so even a getter can change the item's rows.
            get { return GetExternalDataSetInfo().exttablename; }
            set
            {
                var info = GetExternalDataSetInfo();
                // The old and new names are compared with current-culture rules, and the captured
                // info row is updated through the setter delegate.
                SetDataObjectProperty( info.exttablename, value, StringComparison.CurrentCulture, v => info.exttablename = v, BindingEventArgs.ExternalTableName );
            }
        }

        /// <summary>
        /// Gets or sets the name of an external column.
        /// </summary>
        public string ExternalColumnName
        {
            get { return GetExternalDataSetInfo().extcolumnname; }
            set
            {
                var info = GetExternalDataSetInfo();
                SetDataObjectProperty( info.extcolumnname, value, StringComparison.CurrentCulture, v => info.extcolumnname = v, BindingEventArgs.ExternalColumnName );
            }
        }

        /// <summary>
        /// Gets or sets whether to cache items in an external data set.
        /// </summary>
        public bool CacheItems
        {
            // The column holds a number, and any nonzero value counts as cached.
            get { return GetExternalDataSetInfo().bcache != 0; }
            set
            {
                var info = GetExternalDataSetInfo();
                // The flag is stored as 1 or 0 to match the numeric column.
                SetDataObjectProperty( info.bcache, value ? 1L : 0L, v => info.bcache = v, BindingEventArgs.CacheItems );
            }
        }

        /// <summary>
        /// Gets or sets the sort order of an external data set.
        /// </summary>
        public SortByType SortBy
        {
            get
            {
                // Ascending is tested first, so if both sort bits were set the data set reports
                // Ascending.
                if( dataObject.flags.IsFlagSet( ExternalDatasetFlags.Ascending ) )
                {
                    return SortByType.Ascending;
                }

                if( dataObject.flags.IsFlagSet( ExternalDatasetFlags.Descending ) )
                {
                    return SortByType.Descending;
                }

                return SortByType.None;
            }
            set
            {
                // The new flags are computed on a copy and written with one SetDataObjectProperty
                // call, so a change of sort order raises one notification and an unchanged order
                // raises none.
                var flags = dataObject.flags;
                switch( value )
                {
                    // Each case sets one sort bit and clears the other; a value outside the three
                    // cases leaves the flags unchanged.
                    case SortByType.None:
                        flags = flags.SetFlag( ExternalDatasetFlags.Ascending, false );
                        flags = flags.SetFlag( ExternalDatasetFlags.Descending, false );
                        break;

                    case SortByType.Ascending:
                        flags = flags.SetFlag( ExternalDatasetFlags.Ascending, true );
                        flags = flags.SetFlag( ExternalDatasetFlags.Descending, false );
                        break;

                    case SortByType.Descending:
                        flags = flags.SetFlag( ExternalDatasetFlags.Ascending, false );
                        flags = flags.SetFlag( ExternalDatasetFlags.Descending, true );
                        break;
                }

                SetDataObjectProperty( dataObject.flags, flags, v => dataObject.flags = v, BindingEventArgs.SortBy );
            }
        }

        /// <summary>
        /// Gets or sets the data source name of a Local or Linked database.
        /// </summary>
        public string LocalOrLinkedServerName
        {
            get { return GetExternalDataSetInfo().linkedservername; }
            set
            {
                var info = GetExternalDataSetInfo();
                // The same info row holds both the local or linked details and the ODBC details;
                // which set applies depends on the Type flags.
                SetDataObjectProperty( info.linkedservername, value, StringComparison.CurrentCulture, v => info.linkedservername = v, BindingEventArgs.LocalOrLinkedServerName );
            }
        }

        /// <summary>
        /// Gets or sets the name of a remote Local or Linked database.
        /// </summary>
        public string LocalOrLinkedDatabase
        {
            get { return GetExternalDataSetInfo().linkedserverdbname; }
            set
            {
                var info = GetExternalDataSetInfo();
                SetDataObjectProperty( info.linkedserverdbname, value, StringComparison.CurrentCulture, v => info.linkedserverdbname = v, BindingEventArgs.LocalOrLinkedDatabase );
            }
        }

        /// <summary>
        /// Gets or sets the source name of an ODBC connection.
        /// </summary>
        public string ODBCDataSource
        {
            get { return GetExternalDataSetInfo().rmextodbcsourcename; }
            set
            {
                var info = GetExternalDataSetInfo();
                SetDataObjectProperty( info.rmextodbcsourcename, value, StringComparison.CurrentCulture, v => info.rmextodbcsourcename = v, BindingEventArgs.ODBCDataSource );
            }
        }

        /// <summary>
        /// Gets or sets the user name of an ODBC connection.
        /// </summary>
        public string ODBCUserName
        {
            get { return GetExternalDataSetInfo().rmextodbcusername; }
            set
            {
                var info = GetExternalDataSetInfo();
                SetDataObjectProperty( info.rmextodbcusername, value, StringComparison.CurrentCulture, v => info.rmextodbcusername = v, BindingEventArgs.ODBCUserName );
            }
        }

        /// <summary>
        /// Specifies whether a password has been set for this ODBC data set.
        /// </summary>
        public bool HasPassword
        {
            get
            {
                // True when a password saved in the database has not been changed since, or when
                // the current info row holds a non-empty one; for example, a saved password that
                // was then set to empty gives false.
                return ( _passwordSavedInDB && !_dataSetPasswordChanged )
                    || !string.IsNullOrEmpty( ODBCPassword );
            }
        }

        /// <summary>
        /// Kept private so the password is written only through UpdateODBCConnectionDataSet and
        /// read in plain text only through TryGetPlainTextPassword.
        /// </summary>
        private string ODBCPassword
        {
            get { return GetExternalDataSetInfo().rmextodbcpassword; }
            set
            {
                // Unlike the other setters, this one does not go through SetDataObjectProperty; it
                // marks the password as changed even if the value is the same.
                GetExternalDataSetInfo().rmextodbcpassword = value;
                _dataSetPasswordChanged = true;
                // The modification is started without waiting for it, because a property setter
                // cannot await; an update command is queued once it runs.
                AsyncUtils.RunAndDontWait( () => OnModifiedAsync( ChangeType.Unknown, null, CancellationToken.None ) );
            }
        }

        /// <summary>
        /// Gets or sets the ItemID associated with an external filter data set.
        /// </summary>
        public ItemID FilterID
        {
            get
            {
                // The raw filter id is turned into an ItemID of the filter type.
                long id = GetExternalDataSetInfo().filterid;
                return GetDataObjectPropertyAsItemID( RepositoryItemType.Filter, id );
            }
            set
            {
                var info = GetExternalDataSetInfo();
                SetDataObjectProperty( info.filterid, value, v => info.filterid = v, BindingEventArgs.FilterID );
            }
        }

        /// <summary>
        /// Indicates whether duplicate results are allowed.
        /// </summary>
        public bool GetDistinctResults
        {
            // The flag is stored inverted: distinct results mean the RetrieveDuplicates bit is
            // clear, so setting this to true clears the bit.
            get { return !dataObject.flags.IsFlagSet( DataSetFlags.RetrieveDuplicates ); }
            set { this.SetDataObjectFlagsProperty( dataObject.flags, DataSetFlags.RetrieveDuplicates, !value, v => dataObject.flags = v, BindingEventArgs.GetDistinctResults ); }
        }

        /// <summary>
        /// Gets the plain-text value of the password.
        /// </summary>
        public bool TryGetPlainTextPassword( out string plainTextPassword )
        {
            // The out value is the empty string whenever the method returns false.
            plainTextPassword = String.Empty;

            // The plain text is handed out only after the password has been set in this session;
            // for example, right after CreateODBCConnectionDataSetAsync it returns the supplied
            // password until the next save clears the flag.
            if( _dataSetPasswordChanged )
            {
                plainTextPassword = ODBCPassword;
                return true;
            }

            return false;
        }

        #region Repository

        /// <summary>
        /// Asynchronously retrieves all of the data sets from the repository.
        /// </summary>
        public static Task<RepositoryItemList<WVDataSet>> GetDataSetsAsync( Repository repository )
        {
            // Returns every data set item held by the repository.
            return repository.GetAllItemsAsync<WVDataSet>( RepositoryItemType.WVDataSet );
        }

        /// <summary>
        /// Attempt to find a data set based on an itemID.
        /// </summary>
        public static bool TryFindByID( Repository repository, ItemID id, out WVDataSet dataSet )
        {
            // Returns false and a null data set when the id does not resolve to a data set.
            return repository.TryGetRepositoryItem<WVDataSet>( id, out dataSet );
        }

        /// <summary>
        /// Find a data set based on an itemID.
        /// Returns null if a data set is not found.
        /// </summary>
        public static WVDataSet FromID( Repository repository, ItemID id )
        {
            // The same lookup as TryFindByID, but a miss comes back as null.
            if( repository.TryGetRepositoryItem<WVDataSet>( id, out WVDataSet dataSet ) )
            {
                return dataSet;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Create a new local data set with the specified parent data set.
        /// </summary>
        public static async Task<WVDataSet> CreateInternalDataSetAsync( Repository repository, string name, ItemID parentDataSetID, CancellationToken cancellation )
        {
            // The new id is allocated before the rows are built, because every row must carry it.
            long datasetId = repository.AllocateNewID( RepositoryItemType.WVDataSet );

            var itemData = new RepositoryItemData();
            // With no flags and no external info row, the item reports itself as LocalDB.
            itemData.AddDataObject( new rmdataset
            {
                datasetid = datasetId,
                datasetname = name,
                parentid = Utility.GetItemIDAsInt64PropertyValue( parentDataSetID ),
                bsharable = 1
            } );

            // The steps run in a fixed order: the item is created, marked as created, added to the
            // repository, and only then given its create command.
            var dataset = await RepositoryItemFactory.CreateAsync<WVDataSet>( repository, RepositoryItemType.WVDataSet, itemData, cancellation );
            dataset.OnCreated();
            await repository.AddRepositoryItemAsync( dataset );
            await dataset.AddCreateItemRepositoryCommandAsync( null );
            return dataset;
        }

        /// <summary>
        /// Asynchronously create an external filter data set.
        /// </summary>
        public static async Task<WVDataSet> CreateFilterDataSetAsync( Repository repository, string name, ItemID filterID, CancellationToken cancellation )
        {
            // With Filter set and neither External nor ODBCConnection, Type reports Filter;
            // KeywordType is set as well.
            long flags = (long)( ExternalDatasetFlags.Filter | ExternalDatasetFlags.KeywordType );
            long datasetId = repository.AllocateNewID( RepositoryItemType.WVDataSet );

            var itemData = new RepositoryItemData();
            itemData.AddDataObject( new rmdataset
            {
                datasetid = datasetId,
                datasetname = name,
                parentid = 0,
                bsharable = 1,
                flags = flags
            } );

            itemData.AddDataObject( new rmexternaldatasetinfo
            {
                datasetid = datasetId,
                filterid = Utility.GetItemIDAsInt64PropertyValue( filterID )
            } );

            // This factory call passes CancellationToken.None, so the cancellation argument is not
            // used here.
            var dataset = await RepositoryItemFactory.CreateAsync<WVDataSet>( repository, RepositoryItemType.WVDataSet, itemData, CancellationToken.None );
            dataset.OnCreated();
            await repository.AddRepositoryItemAsync( dataset );
            await dataset.AddCreateItemRepositoryCommandAsync( null );
            return dataset;
        }

        /// <summary>
        /// Asynchronously create a local or linked (SQL Server) external data set.
        /// </summary>
        public static async Task<WVDataSet> CreateExternalLocalOrLinkedDataSetAsync( Repository repository, string name, string server, string database, string tableName,
            string columnName, bool cacheItems, bool? sortAscending, CancellationToken cancellation )
        {
            long datasetId = repository.AllocateNewID( RepositoryItemType.WVDataSet );
            // The External bit makes Type report ExternalDB.
            long flags = (long)ExternalDatasetFlags.External;

            // A null sortAscending sets neither sort bit, so SortBy reports None; true sets
            // Ascending and false sets Descending.
            if( sortAscending != null )
            {
                if( sortAscending.Value )
                {
                    flags = flags.SetFlag( ExternalDatasetFlags.Ascending, true );
                }
                else
                {
                    flags = flags.SetFlag( ExternalDatasetFlags.Descending, true );
                }
            }

            var itemData = new RepositoryItemData();
            itemData.AddDataObject( new rmdataset
            {
                datasetid = datasetId,
                datasetname = name,
                parentid = 0,
                bsharable = 1,
                flags = flags
            } );

            itemData.AddDataObject( new rmexternaldatasetinfo
            {
                datasetid = datasetId,
                linkedservername = server,
                linkedserverdbname = database,
                exttablename = tableName,
                extcolumnname = columnName,
                bcache = cacheItems ? 1 : 0
            } );

            var dataset = await RepositoryItemFactory.CreateAsync<WVDataSet>( repository, RepositoryItemType.WVDataSet, itemData, cancellation );
            dataset.OnCreated();
            await repository.AddRepositoryItemAsync( dataset );
            await dataset.AddCreateItemRepositoryCommandAsync( null );
            return dataset;
        }

        /// <summary>
        /// Create an external data set based on an ODBC connection.
        /// </summary>
        public static async Task<WVDataSet> CreateODBCConnectionDataSetAsync( Repository repository, string name, string datasource, string userName, string plainTextPassword,
            string tableName, string columnName, bool cacheItems, bool? sortAscending, CancellationToken cancellation )
        {
            long datasetId = repository.AllocateNewID( RepositoryItemType.WVDataSet );
            // The ODBCConnection bit makes Type report ODBCConnection.
            long flags = (long)ExternalDatasetFlags.ODBCConnection;

            if( sortAscending != null )
            {
                if( sortAscending.Value )
                {
                    flags = flags.SetFlag( ExternalDatasetFlags.Ascending, true );
                }
                else
                {
                    flags = flags.SetFlag( ExternalDatasetFlags.Descending, true );
                }
            }

            var itemData = new RepositoryItemData();
            itemData.AddDataObject( new rmdataset
            {
                datasetid = datasetId,
                datasetname = name,
                parentid = 0,
                bsharable = 1,
                flags = flags
            } );

            itemData.AddDataObject( new rmexternaldatasetinfo
            {
                datasetid = datasetId,
                rmextodbcsourcename = datasource,
                rmextodbcusername = userName,
                rmextodbcpassword = plainTextPassword,
                exttablename = tableName,
                extcolumnname = columnName,
                bcache = cacheItems ? 1 : 0
            } );

            var dataset = await RepositoryItemFactory.CreateAsync<WVDataSet>( repository, RepositoryItemType.WVDataSet, itemData, cancellation );
            // Setting this flag before the item is registered means the create command carries the
            // password-changed marker and TryGetPlainTextPassword returns the supplied password.
            dataset._dataSetPasswordChanged = true;
            dataset.OnCreated();
            await repository.AddRepositoryItemAsync( dataset );
            await dataset.AddCreateItemRepositoryCommandAsync( null );
            return dataset;
        }

        /// <summary>
        /// Sets data of an existing ODBC connection dataset.
        /// </summary>
        public static void UpdateODBCConnectionDataSet( WVDataSet dataset, string datasource, string userName, string plainTextPassword, bool updatePassword )
        {
            // These two go through their properties and raise change notifications, while the flag
            // below is set directly on the row.
            dataset.ODBCDataSource = datasource;
            dataset.ODBCUserName = userName;

            // The ODBCConnection bit is added without clearing External, and because the Type
            // getter tests External first, a data set that had External set still reports
            // ExternalDB.
            dataset.dataObject.flags = dataset.dataObject.flags.SetFlag( (long)ExternalDatasetFlags.ODBCConnection, true );

            // With updatePassword false, the stored password and the change tracking are left
            // untouched, so an empty argument does not wipe an existing password.
            if( updatePassword )
            {
                dataset.ODBCPassword = plainTextPassword;
            }
        }

        public static async Task DeleteAsync( WVDataSet dataset )
        {
            // The item is removed from the repository before its delete command is queued.
            await dataset.Repository.RemoveRepositoryItemAsync( dataset );
            await dataset.AddDeleteItemRepositoryCommandAsync( null );
        }

        #endregion Repository

        /// <summary>
        /// Replaces the cached values without taking the dgx lock and unions the given ids into the
        /// pending set, so duplicate ids collapse and ids from earlier calls are kept until a save
        /// or refresh.
        /// </summary>
        public Task SetDataSetValuesAsync( IEnumerable<WVDataSetValue> values, IEnumerable<long> dataIdsToUpdateExistingValues, CancellationToken cancellation )
        {
            // The values are copied into a new list, so later changes to the caller's sequence are
            // not seen; OnBeforeSerializeAsync writes this list back into the rows.
            _valueList = values.ToList();
            CollectionUtils.AddRange( _dataIdsToUpdateExistingValues, dataIdsToUpdateExistingValues );

            return OnModifiedAsync( ChangeType.Unknown, null, cancellation );
        }

        /// <summary>
        /// Property key the command uses to carry whether the password changed.
        /// </summary>
        public const string DATASET_PASSWORD_CHANGED = "DataSetPasswordChanged";

        /// <summary>
        /// Lazily built cache of the values; null means the rows have not been read since the last
        /// load, refresh or save.
        /// </summary>
        private List<WVDataSetValue> _valueList;
        /// <summary>
        /// True from a password assignment or an ODBC creation until the next save.
        /// </summary>
        private bool _dataSetPasswordChanged;
        /// <summary>
        /// Whether the loaded or last saved data holds a password; used by HasPassword when the
        /// password field has not been read back.
        /// </summary>
        private bool _passwordSavedInDB;
        /// <summary>
        /// Data ids passed to SetDataSetValuesAsync, sent with each command and cleared on refresh
        /// and save.
        /// </summary>
        private HashSet<long> _dataIdsToUpdateExistingValues = new HashSet<long>();

        protected override Task OnModifiedExistingItemOverrideAsync( ChangeType changeType, string propertyName, CancellationToken cancellation )
        {
            // Any change to an existing data set queues an update command for the whole item.
            return AddUpdateItemRepositoryCommandAsync( null );
        }

        protected internal override Task OnBeforeSerializeAsync( CancellationToken cancellation )
        {
            // Only a built list is written back: every value row on the item is replaced with the
            // list's rows, so added, removed or reordered values reach the stored data; if the
            // list was never built, the rows stay as loaded.
            if( _valueList != null )
            {
                this.RemoveDataObjectsOfType<rmdatasetvalue>();
                AddDataObjects( _valueList.Select( o => o.dataObject ) );
            }

            return Task.CompletedTask;
        }

        protected override async Task<bool> CommandSerializeOverrideAsync( ClientRepositoryCommandData command, CancellationToken cancellation )
        {
            // The item's rows, including the value rows written back by OnBeforeSerializeAsync, go
            // into the command together with the pending ids and the password-change flag.
            await command.AddDataObjectsAsync( this );
            command.SetProperty( "DataIDsToUpdateExistingValues", _dataIdsToUpdateExistingValues.ToArray() );
            command.SetProperty( DATASET_PASSWORD_CHANGED, _dataSetPasswordChanged );
            // Returns true so the command data built here is used.
            return true;
        }

        public async Task<IEnumerable<WVApplication>> GetApplicationsAsync()
        {
            // A list is used so the result keeps the order in which applications are found;
            // Contains keeps each application at most once.
            var parentApps = new List<WVApplication>();
            // First find all classes that have this data item.
            foreach( var attr in await Repository.GetAllItemsAsync<WVAttribute>( RepositoryItemType.WVAttribute ) )
            {
                // The attribute is matched when its data id equals this data set's database id.
                if( attr.DataID == DatabaseID )
                {
                    var theClass = await attr.GetClassAsync( CancellationToken.None );
                    // Next find all the applications that have the class and add them to the
                    // list to be returned.
                    foreach( var app in await theClass.GetApplicationsAsync( CancellationToken.None ) )
                    {
                        if( !parentApps.Contains( app ) )
                        {
                            parentApps.Add( app );
                        }
                    }
                }
            }
            // An empty list when no attribute uses this data set.
            return parentApps;
        }

        private rmexternaldatasetinfo GetExternalDataSetInfo()
        {
            // At most one info row is expected per data set; when it is missing, a blank one is
            // created and attached, so every external property can read and write without null
            // checks.
            var info = GetDataObject<rmexternaldatasetinfo>();

            if( info == null )
            {
                info = new rmexternaldatasetinfo();
                AddDataObject( info );
            }

            return info;
        }

        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync( CancellationToken cancellation )
        {
            var dependencies = new HashSet<ItemID>();

            // A filter data set depends on its filter.
            if( Type == DataSetType.Filter )
            {
                dependencies.Add( FilterID );
            }

            return Task.FromResult( ( IEnumerable<ItemID> )dependencies );
        }

        protected internal override void RefreshDataObjectImpl( RepositoryItemData itemData )
        {
            base.RefreshDataObjectImpl( itemData );

            // HasPassword is read from the refreshed data, with false when the property is
            // missing.
            _passwordSavedInDB = itemData.GetProperty( "HasPassword", false );

            lock( dgx )
            {
                // Dropping the cache under the lock makes the next DatasetValues read rebuild from
                // the refreshed rows, and clearing the pending ids discards edits made before the
                // refresh.
                _valueList = null;
                _dataIdsToUpdateExistingValues.Clear();
            }
        }

        protected internal override Task InitializeAsync( CancellationToken cancellation )
        {
            // The saved-password flag is set from the loaded data before the base initialization
            // runs.
            _passwordSavedInDB = RepositoryItemData.GetProperty( "HasPassword", false );
            return base.InitializeAsync( cancellation );
        }

        protected override async Task OnRepositorySavedOverrideAsync( PostRepositorySaveContext postSaveCtx )
        {
            var info = GetExternalDataSetInfo();
            // Looks up the filter's database id as it stands after the save, so it can replace an
            // id assigned before the save.
            long filterid = await GetUpdatedDatabaseIDAsync( RepositoryItemType.Filter, info.filterid );

            // After a save the password counts as stored, so HasPassword now depends on whether
            // the saved field is non-empty and TryGetPlainTextPassword returns false until the
            // password is set again.
            _dataSetPasswordChanged = false;
            _passwordSavedInDB = !string.IsNullOrEmpty( ODBCPassword );
            lock( dgx )
            {
                // The cache and pending ids are cleared because the saved rows now match; the next
                // read rebuilds the list from them.
                _valueList = null;
                _dataIdsToUpdateExistingValues.Clear();
                // The filter id is replaced only when FilterID is present and its DatabaseID is
                // below -1000000; other filter ids are left as they are.
                if( ( FilterID != null ) && ( FilterID.DatabaseID < -1000000L ) )
                {
                    info.filterid = filterid;
                }
            }
        }

        /// <summary>
        /// Represents types of data sets.
        /// </summary>
        public enum DataBaseType
        {
            /// <summary>
            /// Local database.
            /// </summary>
            LocalDB,

            /// <summary>
            /// An external database.
            /// </summary>
            ExternalDB
        }

        /// <summary>
        /// Represents a sort order.
        /// </summary>
        public enum SortByType
        {
            /// <summary>
            /// Stored as the Ascending and Descending flag bits; None means neither bit is set.
            /// </summary>
            None,
            Ascending,
            Descending
        }

        /// <summary>
        /// Holds one prebuilt PropertyChangedEventArgs per bindable property, passed to
        /// SetDataObjectProperty and OnPropertyChanged so each change notification reuses the same
        /// instance.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs()
            {
            }

            /// <summary>
            /// Each event argument is built from a property expression, so its name follows the
            /// property if the property is renamed.
            /// </summary>
            public static readonly PropertyChangedEventArgs ParentDatasetID = PropertyHelper.CreateEventArg<WVDataSet, ItemID>( o => o.ParentDatasetID );
            public static readonly PropertyChangedEventArgs Type = PropertyHelper.CreateEventArg<WVDataSet, DataSetType>( o => o.Type );
            public static readonly PropertyChangedEventArgs ExternalTableName = PropertyHelper.CreateEventArg<WVDataSet, string>( o => o.ExternalTableName );
            public static readonly PropertyChangedEventArgs ExternalColumnName = PropertyHelper.CreateEventArg<WVDataSet, string>( o => o.ExternalColumnName );
            public static readonly PropertyChangedEventArgs CacheItems = PropertyHelper.CreateEventArg<WVDataSet, bool>( o => o.CacheItems );
            public static readonly PropertyChangedEventArgs SortBy = PropertyHelper.CreateEventArg<WVDataSet, SortByType>( o => o.SortBy );
            public static readonly PropertyChangedEventArgs LocalOrLinkedServerName = PropertyHelper.CreateEventArg<WVDataSet, string>( o => o.LocalOrLinkedServerName );
            public static readonly PropertyChangedEventArgs LocalOrLinkedDatabase = PropertyHelper.CreateEventArg<WVDataSet, string>( o => o.LocalOrLinkedDatabase );
            public static readonly PropertyChangedEventArgs ODBCDataSource = PropertyHelper.CreateEventArg<WVDataSet, string>( o => o.ODBCDataSource );
            public static readonly PropertyChangedEventArgs ODBCUserName = PropertyHelper.CreateEventArg<WVDataSet, string>( o => o.ODBCUserName );
            public static readonly PropertyChangedEventArgs FilterID = PropertyHelper.CreateEventArg<WVDataSet, ItemID>( o => o.FilterID );
            public static readonly PropertyChangedEventArgs GetDistinctResults = PropertyHelper.CreateEventArg<WVDataSet, bool>( o => o.GetDistinctResults );
        }

        /// <summary>
        /// These four delegates go to the base constructor so it can read and write the id and name
        /// columns of the rmdataset row.
        /// </summary>
        private static readonly Func<rmdataset, long> fnGetID = o => o.datasetid;
        private static readonly Action<rmdataset, long> fnSetID = ( o, v ) => o.datasetid = v;
        private static readonly Func<rmdataset, string> fnGetName = o => o.datasetname;
        private static readonly Action<rmdataset, string> fnSetName = ( o, v ) => o.datasetname = v;

#pragma warning disable 612, 618
        /// <summary>
        /// Wraps the synchronous DatasetValues in a completed task, so the first call builds the
        /// cached list on the calling thread.
        /// </summary>
        public Task<IEnumerable<IWVDataSetValue>> GetDatasetValuesAsync()
        {
            return Task.FromResult( ( IEnumerable<IWVDataSetValue> )DatasetValues );
        }
#pragma warning restore 612, 618

        #endregion Public
    }
}
