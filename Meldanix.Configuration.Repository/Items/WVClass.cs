using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using ClassFlags = Meldanix.WorkView.ClassFlags;
using Meldanix.Types;
using Meldanix.WorkView;

using IRepositoryItem = Meldanix.Common.Core.Repository.Items.IRepositoryItem;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represent a WorkView class
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVClass)]
    [RepositoryItemScopedTo(RepositoryItemType.WVApplication)]
    public partial class WVClass : RepositoryItem<rmclass>, IUserGroupAccessWithRights<AccessRight>, IWVApplicationScope, ISupportWorkViewEvents, IWVClass, IScriptEventSource
    {
        #region Private Instance Variables

        private Guid? _guid;
        private WVAttributeKeyTypeMap _noneKeyTypeMap;
        private WVScreenComponent _defaultScreen;
        private Dictionary<long, long> _classAttributeIDToAttributeIDMap;

        #endregion //Private Instance Variables

        #region Constructors

        /// <summary>
        /// Internal constructor for classes that are part of WorkView.
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="itemType"></param>
        /// <param name="itemData"></param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVClass(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData )
            : base(
                repository,
                itemType,
                itemData,
                rmclass.Columns.CLASSID,
                rmclass.Columns.CLASSNAME,
                fnGetID,
                fnSetID,
                fnGetName,
                fnSetName )
        {
        }

        #endregion

        /// <summary>
        /// Loads the default screen after the item has been initialized.
        /// </summary>
        protected internal override async Task PostInitializeAsync(CancellationToken cancellation)
        {
            // Runs before the base post-initialize step so the default screen is loaded before any
            // base-class work that reads screen-backed properties. Until it completes, HasV3Screen
            // is false and the screen-backed getters return their fallback values.
            _defaultScreen = await GetDefaultScreenForClassAsync(cancellation);
            await base.PostInitializeAsync(cancellation);
        }

        /// <summary>
        /// Reloads the default screen after the item has been refreshed.
        /// </summary>
        protected override async Task OnRepositoryItemRefreshedOverrideAsync()
        {
            // Reloads the screen before the base refresh handler runs, so listeners notified by
            // the base see the refreshed screen rather than the one from before the refresh.
            _defaultScreen = await GetDefaultScreenForClassAsync(CancellationToken.None);
            await base.OnRepositoryItemRefreshedOverrideAsync();
        }

        #region public properties

        /// <summary>
        /// Gets whether this class has an attached V3 screen.
        /// </summary>
        public bool HasV3Screen => _defaultScreen is not null;

        #region ODBC Password status changed notifications

        public const string ODBC_PASSWORD_CHANGED = "ODBCPasswordChanged";

        private bool _odbcPasswordChanged;

        /// <summary>
        /// Indicates whether the ODBC password has been changed.
        /// </summary>
        /// <remarks>Not serialized to the database.</remarks>
        public bool ODBCPasswordChanged => _odbcPasswordChanged;

        #endregion

        private bool _isDeleting;

        /// <summary>
        /// Indicates the item is marked to be deleted when the repository is saved.
        /// </summary>
        /// <remarks>Note that it might be deleted based on changes to a dependent object</remarks>
        public bool IsDeleting
        {
            get => _isDeleting;
            private set => _isDeleting = value;
        }

        /// <summary>
        /// Property representing inheriting aggregates during cascade add.
        /// </summary>
        public bool InheritsAggregates
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.InheritsAggregates );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.InheritsAggregates,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.InheritsAggregates );
            }
        }

        /// <summary>
        /// Checks if a password being used for external classes.
        /// </summary>
        private bool _passwordSavedInDB;

        /// <summary>
        /// Gets whether this class has a password set.
        /// </summary>
        public bool HasPassword => ( _passwordSavedInDB && !_odbcPasswordChanged ) || !string.IsNullOrEmpty( ODBCPassword );

        /// <summary>
        /// Gets whether this class is shared between two or more Applications.
        /// </summary>
        public bool IsShared => ApplicationIDs?.HasAtLeast( 2 ) == true;

        /// <summary>
        /// Gets the applications for which this class is scoped.
        /// </summary>
        public IEnumerable<WVApplication> Applications => AsyncUtils.RunSynchronously(() => GetApplicationsAsync(CancellationToken.None));

        /// <summary>
        /// Gets the applications for which this class is scoped.
        /// </summary>
        public Task<IEnumerable<WVApplication>> GetApplicationsAsync(CancellationToken cancellation) => GetParentsAsync<WVApplication>(
                    cancellation,
                    RepositoryItemType.WVApplication );

        /// <summary>
        ///  Gets or sets the ids of applications which are using the current item.  If none (standalone) is returned null.  
        /// </summary>
        /// <value>
        /// A collection or null.
        /// </value>
        public IEnumerable<ItemID> ApplicationIDs => AsyncUtils.RunSynchronously(() => GetApplicationIDsAsync(CancellationToken.None));

        /// <summary>
        /// Gets or sets the ids of applications which are using the current item.  If none (standalone) is returned null asynchronously.
        /// </summary>
        /// <value>
        /// A collection or null.
        /// </value>
        public async Task<IEnumerable<ItemID>> GetApplicationIDsAsync(CancellationToken cancellation)
        {
            // Copies the IDs into a list, so callers get a snapshot that does not follow later
            // changes to the parent set.
            var results = new List<ItemID>();

            var apps = await GetApplicationsAsync(cancellation)
                .ConfigureAwait(false);

            foreach( var app in apps )
            {
                results.Add(app.ID);
            }

            return results;
        }

        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // Wraps the application IDs as the scope list, so an unscoped class yields an empty
            // scope.
            var results = new ScopedToIdList(
                await GetApplicationIDsAsync(cancellation)
                .ConfigureAwait(false) );

            return results;
        }
        
        /// <summary>
        /// Gets or sets the Class's Display Name, a friendly name used in place of the Class Name.
        /// </summary>
        public string ClassDisplayName
        {
            get { return dataObject.classdisplayname; }

            set
            {
                SetDataObjectProperty(
                    dataObject.classdisplayname,
                    value,
                    StringComparison.CurrentCulture,
                    v => dataObject.classdisplayname = v,
                    BindingEventArgs.ClassDisplayName );
            }
        }

        /// <summary>
        /// Gets or sets the Class's Title Pattern(prior to 13.1) and / or the default Primary Object Display String in WorkView Objects that use the Document Focus Screen V3 (from 13.1 onward).
        /// </summary>
        public string ClassTitle
        {
            get { return dataObject.objnamepattern; }
            set
            {
                if( SetDataObjectProperty(
                    dataObject.objnamepattern,
                    value,
                    StringComparison.CurrentCulture,
                    v => dataObject.objnamepattern = v,
                    BindingEventArgs.ClassTitle ) )
                {
                    // The dirty flag is raised only when the title value actually changed. It is
                    // never cleared here; whatever processes the pending object-name update must
                    // reset it.
                    if( !IsClassTitleDirtyAndNeedUpdateObjectNames )
                    {
                        IsClassTitleDirtyAndNeedUpdateObjectNames = true;
                    }
                }
            }
        }

        private bool _isClassTitleDirty;

        /// <summary>
        /// Gets or sets whether the Class's Primary Display String has been modified.
        /// </summary>
        public bool IsClassTitleDirtyAndNeedUpdateObjectNames
        {
            get { return _isClassTitleDirty; }
            set
            {
                // The event is raised only on a real transition, so assigning the current value
                // again does not notify listeners.
                if ( _isClassTitleDirty != value )
                {
                    _isClassTitleDirty = value;
                    OnPropertyChanged( "IsClassTitleDirtyAndNeedUpdateObjectNames" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the title of the default screen from this item's default screen record in the rmscreen table
        /// </summary>
        /// <returns>The screen title or null if the screen does not exist.</returns>
        /// <remarks>throws an exception if set while the screen does not exist. Verify screen existance before before attempting to set.</remarks>
        public string ScreenTitle
        {
            get { return _defaultScreen?.ScreenTitle; }
            set 
            {
                // The existing title is read from _defaultScreen before any comparison, so setting
                // this while no screen is loaded throws. Check HasV3Screen first.
                SetDataObjectProperty(
                    _defaultScreen.ScreenTitle,
                    value,
                    StringComparison.CurrentCulture,
                    v => _defaultScreen.ScreenTitle = v,
                    BindingEventArgs.ScreenTitle );
            }
        }

        /// <summary>
        /// Gets the ID of the default screen from this item's default screen record in the rmscreen table.
        /// </summary>
        public ItemID DefaultRMScreenID { get { return _defaultScreen is not null ? _defaultScreen.RMScreenID : default;} }

        /// <summary>
        /// Gets or sets the value that tells how documents are directly created in the current class.
        /// Direct Creation Types in WorkVIew interface:
        /// </summary>
        public ClassDirectCreationType DirectCreationType
        {
            get { return (ClassDirectCreationType)dataObject.fallowdirectcreate; }

            set
            {
                // The enum is stored as its numeric value in fallowdirectcreate. The getter casts
                // back without validation, so unknown stored numbers come back as undefined enum
                // values.
                SetDataObjectProperty(
                    dataObject.fallowdirectcreate,
                    Convert.ToInt64(value),
                    v => dataObject.fallowdirectcreate = v,
                    BindingEventArgs.DirectCreationType );
            }
        }

        /// <summary>
        /// Gets or sets whether changes to documents in this class should be tracked.
        /// </summary>
        public bool TrackChanges
        {
            // Any non-zero stored value counts as true. The setter writes only 1 or 0.
            get { return dataObject.btrackchanges != 0; }

            set
            {
                SetDataObjectProperty(
                    dataObject.btrackchanges,
                    value ? 1 : (long)0,
                    v => dataObject.btrackchanges = v,
                    BindingEventArgs.TrackChanges );
            }
        }

        /// <summary>
        /// Gets or sets whether memo document changes should be tracked.
        /// </summary>
        public bool TrackMemoChanges
        {
            get { return dataObject.btrackmemochanges != 0; }

            set
            {
                SetDataObjectProperty(
                    dataObject.btrackmemochanges,
                    value ? 1 : (long)0,
                    v => dataObject.btrackmemochanges = v,
                    BindingEventArgs.TrackMemoChanges );
            }
        }

        /// <summary>
        /// Gets or sets whether this class restricts copies of objects.
        /// </summary>
        public bool RestrictObjectCopy
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.CopyObject );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.CopyObject,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.RestrictObjectCopy );
            }
        }

        /// <summary>
        /// Returns wheather System Tasks are visible for media and memos in this class on the Doc Tree.
        /// </summary>
        public bool ShowSystemTasks
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.ShowSystemTasks );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.ShowSystemTasks,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.ShowSystemTasks );
            }
        }

        /// <summary>
        /// Sets if all admitted client script are considered non-system tasks for the purpose of displaying in docTree
        /// </summary>
        public bool ShowClientScripts
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.ShowClientScripts );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.ShowClientScripts,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.ShowClientScripts );
            }
        }
        
        /// <summary>
        /// Gets or sets whether this is a Unicode class and contains Unicode data if it is an external class.
        /// </summary>
        public bool ContainsUnicodeDataForExternalClass
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.Unicode );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.Unicode,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.ContainsUnicodeDataForExternalClass );
            }
        }

        /// <summary>
        /// Gets or sets whether this class can only be updated from OnBase or if it can be updated from an external
        /// application as well.
        /// </summary>
        public bool AllowUpdateForExternalClass
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.AllowMagInsert );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.AllowMagInsert,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.AllowUpdateForExternalClass );

                // Runs on every assignment, even when the flag did not change, because the call
                // does not depend on the result of the flag update.
                IfCanDoAnythingRightsResetToCanViewRights( this );
            }
        }

        /// <summary>
        /// Returns a Dictionary of aid to aaid of all of the attributes on this class that hold a pointer
        /// to another attribute.
        /// </summary>
        public Dictionary<long, long> ClassAttributeIDToAttributeIDMap
        {
            get
            {
                // Double-checked lazy build: the outer test avoids taking the lock once the map
                // exists, and the inner test stops two threads that both saw null from building
                // the map twice.
                if( _classAttributeIDToAttributeIDMap == null )
                {
                    lock( dgx )
                    {
                        if ( _classAttributeIDToAttributeIDMap == null )
                        {
                            BuildClassAttributeMap();
                        }
                    }
                }

                return _classAttributeIDToAttributeIDMap;
            }
        }

        /// <summary>
        /// Gets whether this class extends another class.
        /// </summary>
        public bool IsExtendedClass => dataObject.extendsclassid != 0;

        /// <summary>
        /// The classid of the external class that this class is extending.
        /// </summary>
        public long ExtendedExternalClassID
        {
            get { return dataObject.exextendedclassid; }
            internal set
            {
                SetDataObjectProperty(
                    dataObject.exextendedclassid,
                    Convert.ToInt32( value ),
                    v => dataObject.exextendedclassid = v,
                    BindingEventArgs.ExtendedExternalClassID );
            }
        }
        /// <summary>
        /// True, if this class is extending an external class.
        /// </summary>
        public bool IsExtendedExternalClass => ExtendedExternalClassID != 0 || this.IsPendingExtension;

        /// <summary>
        /// Indicates that the class has been added to the repository and is pending database extension.
        /// </summary>
        public bool IsPendingExtension { get; set; }

        /// <summary>
        /// Indicates that the class has been updated in the repository and needs to refresh after save
        /// to get proper <see cref="ExtendedExternalClassID"/>, and the ID of the classes extended by
        /// the newly generated <see cref="IsPendingExtension"/>. 
        /// </summary>
        public bool IsPendingRefreshToUpdateExtendedExternalClassID { get; set; }

        /// <summary>
        /// Gets the item id of the class this class inherits from.
        /// </summary>
        public ItemID ExtendsClassID => GetDataObjectPropertyAsItemID( RepositoryItemType.WVClass, dataObject.extendsclassid );

        /// <summary>
        /// Gets the class this class inherits from.
        /// </summary>
        public WVClass ExtendedClass => FromID( Repository, ExtendsClassID );

        /// <summary>
        /// Gets the class this class inherits from.
        /// </summary>
        public Task<WVClass?> GetExtendedClassAsync(CancellationToken cancellation) => FromIDAsync( Repository, ExtendsClassID, cancellation );

        #region computed properties

        /// <summary>
        /// Gets whether this class is an external class using any of:
        /// <see cref="IsODBCExternal"/>, <see cref="IsLocalOrLinkedExternal"/>, <see cref="IsUnityScriptFilledExternal"/>,
        /// <see cref="IsEISFilledExternal"/>, <see cref="IsWCFExternal"/>, or <see cref="IsLOBBrokerExternal"/>
        /// </summary>
        /// <remarks>
        /// Represented in the WorkView interface by the External Class option on the main Class tab.
        /// </remarks>
        public bool IsExternalClass
        {
            get
            {
                return IsODBCExternal || IsLocalOrLinkedExternal || IsUnityScriptFilledExternal || IsEISFilledExternal
                    || IsWCFExternal || IsLOBBrokerExternal;
            }
        }

        /// <summary>
        /// Gets whether the class is an ODBC external class.
        /// </summary>
        /// <remarks>
        /// Represented in the WorkView interface by the ODBC option on the main Class tab.
        /// </remarks>
        public bool IsODBCExternal
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.ODBC );
            }
        }

        /// <summary>
        /// Gets whether the class is a local or linked database external class.
        /// </summary>
        /// <remarks>
        /// Represented in the WorkView interface by the Local/Linked option on the main Class tab.
        /// </remarks>
        public bool IsLocalOrLinkedExternal
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.LocalOrLinkedExternal );
            }
        }

        /// <summary>
        /// Gets whether the class source is Unity script.
        /// </summary>
        /// <remarks>
        /// Represented in the WorkView interface by the Unity Script option on the main Class tab.
        /// </remarks>
        public bool IsUnityScriptFilledExternal
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.UnityScriptFilled );
            }
        }

        /// <summary>
        /// Gets whether the class is a WCF external class.
        /// </summary>
        /// <remarks>
        /// Represented in the WorkView interface by the WCF External option on the main Class tab.
        /// </remarks>
        public bool IsWCFExternal
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.WCFExternal );
            }
        }

        /// <summary>
        /// Gets whether the class is a LOB broker external class.
        /// </summary>
        /// <remarks>
        /// Represented in the WorkView interface by the LOB Broker External option on the main Class tab.
        /// </remarks>
        public bool IsLOBBrokerExternal
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.LOBBrokerExternal );
            }
        }

        /// <summary>
        /// Gets whether the class source is EIS (OnBase Linked Server).
        /// </summary>
        /// <remarks>
        /// Represented in the WorkView interface by the OnBase Linked Server option on the main Class tab.
        /// </remarks>
        public bool IsEISFilledExternal
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.EISFilled );
            }
        }
        #endregion

        #region class checkbox properties

        /// <summary>
        /// Gets whether this class can be used as an intersection between two other classes.
        /// </summary>
        public bool IsAssociationClass
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.Association );
            }
        }

        /// <summary>
        /// Gets or sets whether this class allows in-memory filtering for external searches.
        /// </summary>
        public bool AllowInMemoryFiltering
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.AllowInMemoryFilterExternalSearches );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.AllowInMemoryFilterExternalSearches,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.AllowInMemoryFiltering );
            }
        }

        private bool? _isExtensionForAnExternalClass;

        /// <summary>
        /// Disable Default WV Object creation for class
        /// </summary>
        private bool _disableWVObjectCreation;
        public bool DisableWVObjectCreation
        {
            get { return _disableWVObjectCreation; }
            set { _disableWVObjectCreation = value; }
        }

        /// <summary>
        /// Gets or sets whether this class will inherit EFormAssociations
        /// from the such-and-such class that it's extending
        /// </summary>
        public bool InheritsEFormAssociations
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.InheritsEFormAssociations ); ;
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.InheritsEFormAssociations,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.InheritsEFormAssociations );
            }
        }

        public bool InheritsFolderAssociations
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.InheritsFolderAssociations );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.InheritsFolderAssociations,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.InheritsFolderAssociations );
            }
        }

        #endregion

        #region External Class DB Object related

        /// <summary>
        /// Gets or sets the name of the ODBC source to be used when the class is an ODBC external class.
        /// </summary>
        public string ODBCSourceName
        {
            get
            {
                // Every external data-source field reads as empty for a non-external class,
                // whatever is stored in the row.
                return IsExternalClass ? dataObject.rmextodbcsourcename : string.Empty;
            }
            set
            {
                // For a non-external class the assignment is dropped silently: no exception and no
                // change notification.
                if( IsExternalClass )
                {
                    SetDataObjectProperty(
                        dataObject.rmextodbcsourcename,
                        value,
                        StringComparison.CurrentCulture,
                        v => dataObject.rmextodbcsourcename = v,
                        BindingEventArgs.ODBCSourceName );
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the username used to login to the ODBC source when the class is an ODBC
        /// external class.
        /// </summary>
        public string ODBCUserName
        {
            get
            {
                return IsExternalClass ? dataObject.rmextodbcusername : string.Empty;
            }
            set
            {
                if( IsExternalClass )
                {
                    SetDataObjectProperty(
                        dataObject.rmextodbcusername,
                        value,
                        StringComparison.CurrentCulture,
                        v => dataObject.rmextodbcusername = v,
                        BindingEventArgs.ODBCUserName );
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the name of the table the SELECT/INSERT/UPDATE/DELETE statements
        /// will be executed on when the class is an ODBC external class.
        /// </summary>
        public string ExtTableName
        {
            get
            {
                return IsExternalClass ? dataObject.exttablename : string.Empty;
            }
            set
            {
                if( IsExternalClass )
                {
                    SetDataObjectProperty(
                        dataObject.exttablename,
                        value,
                        StringComparison.CurrentCulture,
                        v => dataObject.exttablename = v,
                        BindingEventArgs.ExtTableName );
                }
            }
        }

        /// <summary>
        /// Gets or sets the linked server name of the remote server when the class is a local or linked
        /// database external class.
        /// </summary>
        public string LinkedServerName
        {
            get
            {
                return IsExternalClass ? dataObject.linkedservername : string.Empty;
            }
            set
            {
                if( IsExternalClass )
                {
                    SetDataObjectProperty(
                        dataObject.linkedservername,
                        value,
                        StringComparison.CurrentCulture,
                        v => dataObject.linkedservername = v,
                        BindingEventArgs.LinkedServerName );
                }
            }
        }

        /// <summary>
        /// Gets or sets the linked server database name of the remote server when the class is
        /// a local or linked database external class.
        /// </summary>
        public string LinkedServerDBName
        {
            get
            {
                return IsExternalClass ? dataObject.linkedserverdbname : string.Empty;
            }
            set
            {
                if( IsExternalClass )
                {
                    SetDataObjectProperty(
                        dataObject.linkedserverdbname,
                        value,
                        StringComparison.CurrentCulture,
                        v => dataObject.linkedserverdbname = v,
                        BindingEventArgs.LinkedServerDBName );
                }
            }
        }

        #endregion //External Class DB Object related

        #region Key Type Map related

        /// <summary>
        /// Gets the 'none' entry from the list of all keytype maps.
        /// </summary>
        public WVAttributeKeyTypeMap NoneKeyTypeMap => _noneKeyTypeMap;

        /// <summary>
        /// Gets or sets the default Keytype Map Id.
        /// </summary>
        public ItemID DefaultAttributeKeyTypeMapID
        {
            get
            {
                // Blocks the calling thread on the async lookup. Prefer the async method where one
                // is already running asynchronously.
                return AsyncUtils.RunSynchronously(() => GetDefaultAttributeKeyTypeMapIDAsync(CancellationToken.None));
            }

            set
            {
                // The setter stores the map's database ID, and the getter maps it back to an item.
                // Assigning NoneKeyTypeMap's ID stores that map's database ID.
                SetDataObjectProperty(
                    dataObject.attrkeytypeid,
                    value.DatabaseID,
                    v => dataObject.attrkeytypeid = v,
                    BindingEventArgs.DefaultAttributeKeyTypeMapID );
            }
        }

        public async Task<ItemID> GetDefaultAttributeKeyTypeMapIDAsync(CancellationToken cancellation)
        {
            // Loads every key-type map in the repository on each call; nothing here caches the
            // result.
            var result = (await WVAttributeKeyTypeMap.GetKeyTypeMapsAsync(this.Repository, cancellation))
                .SingleOrDefault( x => x.DatabaseID == dataObject.attrkeytypeid );
            
            // When attrkeytypeid matches no key-type map, the 'none' map's ID is returned.
            // SingleOrDefault throws if more than one map shares the same database ID.
            return result != null ? result.ID : _noneKeyTypeMap.ID;
        }

        #endregion

        /// <summary>
        /// Gets or sets whether the timestamp of the document placed in this class should be
        /// truncated to the accuracy available in FileNet. This is only valid for an external
        /// class of that type.
        /// </summary>
        /// <returns>True or false. False is returned for non-external classes.</returns>
        public bool TruncateTimestamp
        {
            get
            {
                // Also reports false for a non-external class even if the flag bit is set in the
                // row.
                return IsExternalClass && FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.IsClassTimestampMaskRequired );
            }
            set
            {
                // For a non-external class the assignment is ignored without notifying listeners.
                if( IsExternalClass )
                {
                    SetDataObjectFlagsProperty(
                        dataObject.flags,
                        ClassFlags.IsClassTimestampMaskRequired,
                        value,
                        v => dataObject.flags = v,
                        BindingEventArgs.TruncateTimestamp );
                }
            }
        }
        /// <summary>
        /// Gets or sets the ODBC Password for the class.
        /// </summary>
        /// <remarks>The value is write only and will not be read from the server.</remarks>
        private string ODBCPassword
        {
            get
            {
                // For a non-external class the getter returns empty, but the setter below writes
                // the value no matter the class type.
                return IsExternalClass ? dataObject.rmextodbcpassword : string.Empty;
            }
            set
            {
                dataObject.rmextodbcpassword = value;

                // Had to set this flag so that we know that the password changed and only then
                // remove quotes when we save password
                _odbcPasswordChanged = true;

                // The modified notification is started without waiting for it, so the setter
                // returns before the change handlers finish. Code that reads state right after
                // setting the password cannot assume those handlers have run.
                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(RepositoryItem.ChangeType.Unknown, null, CancellationToken.None));
            }
        }

        private bool HasNonMatchingAttrAndClassAttrIds
        {
            get
            {
                // Only the exact value 1 counts as mismatched; any other non-zero value reads as
                // false.
                if( dataObject.bmismatchedids != 1 )
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets whether this class is a base class.
        /// A base class is one that is either extended by another class
        /// or extended into a real external class.
        /// </summary>
        public bool IsBaseClass
        {
            get
            {
                if( IsExternalClass && IsExtendedExternalClass )
                {
                    return true;
                }

                // Scans every class of every application that uses this class, and runs the
                // application lookup synchronously, so it costs more as the number of applications
                // and classes grows. This scan is skipped only when the class is both external and
                // extended external.
                return Applications.Any( app => app.Classes.Any( o => o.ExtendsClassID.DatabaseID == DatabaseID ) );
            }
        }

        /// <summary>
        /// Gets or sets whether this class is an abstract base class.
        /// </summary>
        /// <remarks>Setting this to true will set <see cref="IsExtendableOnCreate"/> to true.</remarks>
        public bool IsAbstractBase
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.AbstractBase );
            }
            set
            {
                if( SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.AbstractBase,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.IsAbstractBase ) )
                {
                    // Keeps the rule that an abstract base is always extendable on create. This
                    // assignment must follow the abstract flag being set, because the check below
                    // reads IsAbstractBase.
                    if( value )
                    {
                        // Setting this to true can never trip the abstract-class check in the
                        // setter, because that check only rejects false.
                        IsExtendableOnCreate = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this class can be extended when being created.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if this class is an abstract class
        /// and this property is is set to false.
        /// <br /><br />
        /// </exception>
        public bool IsExtendableOnCreate
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.ExtendableOnCreate );
            }
            set
            {
                // Rejects turning this off on an abstract base, which protects the rule that
                // IsAbstractBase keeps in place.
                if( IsAbstractBase && !value )
                {
                    throw new InvalidOperationException( "An abstract class must be extendable on create" );
                }

                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.ExtendableOnCreate,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.IsExtendableOnCreate );
            }
        }

        /// <summary>
        /// Gets or sets whether this class is a valid
        /// base class create extension class.  The DataObject is copied for external
        /// classes, but not internal classes.  This setting is only valid for internal classes
        /// and the externals which extend them.
        /// </summary>
        public bool IsValidBaseClassCreateExtension
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.ValidBaseClassCreateExtension );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.ValidBaseClassCreateExtension,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.IsValidBaseClassCreateExtension );
            }
        }

        /// <summary>
        /// Gets or sets whether this class is a valid target for transforming a document into
        /// that cannot be extended.
        /// </summary>
        public bool IsValidSiblingTransformTarget
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.ValidSiblingTransformTarget );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.ValidSiblingTransformTarget,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.IsValidSiblingTransformTarget );
            }
        }

        /// <summary>
        /// Gets or sets whether a document is added to workflow when it is transformed.
        /// </summary>
        public bool AddToWorkflowOnTransform
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.AddToWorkflowOnTransform );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.AddToWorkflowOnTransform,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.AddToWorkflowOnTransform );
            }
        }

        public bool AutoExtendExternalOnOpen
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.IsClassExtensionRequired );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.IsClassExtensionRequired,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.AutoExtendExternalOnOpen );
            }
        }

        public bool ForceCaseInsensitivity
        {
            get
            {
                return FlagUtility.IsFlagSet( dataObject.flags, ClassFlags.ForceCaseInsensitivity );
            }
            set
            {
                SetDataObjectFlagsProperty(
                    dataObject.flags,
                    ClassFlags.ForceCaseInsensitivity,
                    value,
                    v => dataObject.flags = v,
                    BindingEventArgs.ForceCaseInsensitivity );
            }
        }

        /// <summary>
        /// Gets or sets whether when a document is created if the creation header is hidden.
        /// This value comes from the HideCreationHeader column in the RMScreen table.
        /// </summary>
        public bool HideCreationHeader
        {
            get
            {
                // The comparison is with false, so a missing screen (null) yields false, as does a
                // screen that shows creation information.
                return _defaultScreen?.IsShowCreationInformation == false;
            }
            set
            {
                // The current value is read back through the property itself, so with no default
                // screen it reads as false (not hidden). Setting true then dereferences a null
                // screen.
                SetDataObjectProperty(
                    HideCreationHeader,
                    value,
                    v => _defaultScreen.IsShowCreationInformation = !v,
                    BindingEventArgs.HideCreationHeader );
            }
        }

        /// <summary>
        /// Gets or sets whether when a document is created if the creation header is shown with real name or username.
        /// This value comes from the ShowRealNameVsUserName column in the RMScreen table.
        /// </summary>
        public bool UseRealNameInCreationHeader
        {
            get
            {
                return _defaultScreen?.IsShowRealNameVsUserName == true;
            }
            set
            {
                // The current value comes from the getter, which reports false when there is no
                // default screen. Setting a different value then requires the screen to exist.
                SetDataObjectProperty(
                    UseRealNameInCreationHeader,
                    value,
                    v => _defaultScreen.IsShowRealNameVsUserName = v,
                    BindingEventArgs.UseRealNameInCreationHeader );
            }
        }

        /// <summary>
        /// Gets or sets whether the ribbon is displayed on the Default Screen for this class.
        /// </summary>
        public bool ShowRibbon
        {
            get
            {
                return _defaultScreen?.IsRibbonEnabled == true;
            }
            set
            {
                // The current value comes from the getter, which is false when no screen is
                // loaded. Assigning true with no screen reaches a null screen in the setter
                // lambda.
                SetDataObjectProperty(
                    ShowRibbon,
                    value,
                    v => _defaultScreen.IsRibbonEnabled = v,
                    BindingEventArgs.ShowRibbon );
            }
        }

        /// <summary>
        /// Gets or sets whether upload is disabled for documents from this class.
        /// </summary>
        public bool DisableDocumentUpload
        {
            get
            {
                // The comparison is with false, so a missing screen reports upload as enabled.
                return _defaultScreen?.AllowUpload == false;
            }
            set
            {
                // The property and the screen flag are inverse: true here stores AllowUpload =
                // false. Without a screen the getter reports false, so only assigning true reaches
                // the null screen.
                SetDataObjectProperty(
                    DisableDocumentUpload,
                    value,
                    v => _defaultScreen.AllowUpload = !v,
                    BindingEventArgs.DisableDocumentUpload );
            }
        }

        /// <summary>
        /// Gets or sets whether Current Page and Total Pages are displayed.
        /// </summary>
        public bool DisplayStaticDocCountOnDocTab
        {
            get
            {
                return _defaultScreen?.IsShowDocumentCount == true;
            }
            set
            {
                // The current value comes from the getter, so a missing screen compares as false
                // and only a change to true touches the screen.
                SetDataObjectProperty(
                    DisplayStaticDocCountOnDocTab,
                    value,
                    v => _defaultScreen.IsShowDocumentCount = v,
                    BindingEventArgs.DisplayStaticDocCountOnDocTab );
            }
        }

        /// <summary>
        /// Gets or sets whether emails to can be generated.
        /// </summary>
        public bool EnableSendEmailWithURL
        {
            get
            {
                return _defaultScreen?.AllowGenerateEmail == true;
            }
            set
            {
                // The current value comes from the getter, so a missing screen compares as false
                // and only a change to true touches the screen.
                SetDataObjectProperty(
                    EnableSendEmailWithURL,
                    value,
                    v => _defaultScreen.AllowGenerateEmail = v,
                    BindingEventArgs.EnableSendEmailWithURL );
            }
        }

        /// <summary>
        /// Gets or sets whether URLs are to be generated and allow copies.
        /// </summary>
        public bool EnableCopyObjectURL
        {
            get
            {
                return _defaultScreen?.AllowGenerateHyperLink == true;
            }
            set
            {
                // The current value comes from the getter, so a missing screen compares as false
                // and only a change to true touches the screen.
                SetDataObjectProperty(
                    EnableCopyObjectURL,
                    value,
                    v => _defaultScreen.AllowGenerateHyperLink = v,
                    BindingEventArgs.EnableCopyObjectURL );
            }
        }

        /// <summary>
        /// Gets or sets whether print generation is allowed.
        /// </summary>
        public bool AllowGeneratePrint
        {
            get
            {
                return _defaultScreen?.AllowGeneratePrint == true;
            }
            set
            {
                // The current value comes from the getter, so a missing screen compares as false
                // and only a change to true touches the screen.
                SetDataObjectProperty(
                    AllowGeneratePrint,
                    value,
                    v => _defaultScreen.AllowGeneratePrint = v,
                    BindingEventArgs.AllowGeneratePrint );
            }
        }

        #endregion //public properties
    }
}
