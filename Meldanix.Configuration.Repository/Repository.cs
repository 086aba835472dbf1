using Meldanix.Common.Services.Handlers;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Logging.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity.Configuration;
using Meldanix.WorkView;
using Meldanix.Workflow.Cca;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Unity;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository
{
    using DocumentType = Items.DocumentType;
    using ILockable = Items.Interfaces.ILockable;
    using KeywordType = Items.KeywordType;
    using User = Items.User;
    using Cache = Items.Cache;

    public abstract partial class Repository : INotifyPropertyChanged, IRepository, ILicenseService, IService, IRepositoryTest, IDisposable
    {
        protected readonly CallBackTimer _callBackTimer;

        protected internal RepositoryDataHandler _repositoryDataHandler;
        private readonly LockManager _lockManager;
        protected IRelationshipManager _relationshipManager;
        private readonly EventManager _eventManager;

        private readonly RepositoryItem _nullRepositoryItem;

        /// <summary>
        /// Shared with derived classes as a general lock; _stateLock below is kept private to this
        /// class.
        /// </summary>
        protected object _lock = new object();
        private object _stateLock = new object();

        /// <summary>
        /// Seed for temporary IDs handed to new items before they are saved. Counting starts at
        /// -1000000, which keeps those IDs negative and apart from positive database IDs.
        /// </summary>
        private long _nextNewID = -1000000;

        private readonly Guid _repositoryID = Guid.NewGuid();

        private RepositoryState _state = RepositoryState.Closed;

        /// <summary>
        /// Position in _commands up to which commands have already been applied to the dirty flag.
        /// Commands at or after this index are still to be processed.
        /// </summary>
        private int _indexOfLastCommandProcessedForIsDirtyFlag = 0;

        /// <summary>
        /// Contains global settings from ImageWebProperties.
        /// </summary>
        private OnBaseAppsGlobals _obAppsGlobals;

        /// <summary>
        /// Contains global settings from GlobalWorkflowSettings.
        /// </summary>
        private WorkflowGlobals _wfGlobals;

        /// <summary>
        /// Contains global settings from GlobalWorkViewSettings.
        /// </summary>
        private WorkViewGlobals _wvGlobals;

        /// <summary>
        /// Contains global settings from UnityGlobalDBInfo.
        /// </summary>
        private UnityGlobals _unityGlobals;

        /// <summary>
        /// Contains global settings from EISGateway.
        /// </summary>
        private EISGatewayGlobals _eisGWGlobals;

        /// <summary>
        /// Contains global settings from ChangeControlGlobalInfo.
        /// </summary>
        private ChangeControlGlobals _changeControlGlobals;

        /// <summary>
        /// Contains global settings from ConfigurationGlobals.
        /// </summary>
        private OnBaseConfigurationGlobals _onbaseConfigurationGlobals;

        /// <summary>
        /// Pending commands in the order they were added; PendingChanges reports the count and
        /// Commands exposes the same list.
        /// </summary>
        private readonly List<Commands.ICommand> _commands = new List<Commands.ICommand>();

        private readonly RepositoryItemList<KeywordType> _systemKeywordTypeList = new RepositoryItemList<KeywordType>();

        private readonly List<KeywordType> _wvOutlookIntegrationContactKeywordTypeList = new List<KeywordType>();

        private readonly List<KeywordType> _wvOutlookIntegrationEmailKeywordTypeList = new List<KeywordType>();

        private readonly List<DocumentType> _outlookIntegrationDocumentTypeList = new List<DocumentType>();

        private readonly List<KeywordType> _workItemPropertyList = new List<KeywordType>();

        private readonly BatchTaskHandler<ItemID, RepositoryItemDocumentation> _getItemDocumentationHandler;

        private Task<IEnumerable<DocumentIDAndNameData>> _getLargeIconsTask;

        private Task<IEnumerable<DocumentIDAndNameData>> _getSmallIconsTask;
        /// <summary>
        /// A HashSet so an item deleted more than once is tracked only once.
        /// </summary>
        private readonly HashSet<RepositoryItem> _deletedItems = new HashSet<RepositoryItem>();
        private bool _isDisposed;
        /// <summary>
        /// A set, so an item marked dirty more than once is counted once.
        /// </summary>
        private HashSet<RepositoryItem> _isDirtyItems = new HashSet<RepositoryItem>();
        private Meldanix.Core.Cache _cache = new Meldanix.Core.Cache();
        /// <summary>
        /// Initial count of 1 lets only one caller at a time hold it, serialising command
        /// additions.
        /// </summary>
        private readonly SemaphoreSlim _addCommandSemaphore = new SemaphoreSlim(1);
        private readonly Progress<RepositoryOnDemandProgressInfo> _repositoryProgress = new Progress<RepositoryOnDemandProgressInfo>();

        private readonly WeakAsyncEventManager<RepositoryRefreshedEventArgs> _repositoryRefreshedWeakEventManager =
            new WeakAsyncEventManager<RepositoryRefreshedEventArgs>();

        /// <summary>
        /// Set by derived repositories; exposed read-only through RetrieveAllConfigurationOnOpen.
        /// </summary>
        protected bool _retrieveAllConfigurationOnOpen;

        protected Repository()
        {
            // Built before the other managers so NullRepositoryItem is never null for anything
            // constructed after it.
            _nullRepositoryItem = new NullRepositoryItemImpl(this);
            // The 700 passed here is handed to the callback timer along with this repository.
            _callBackTimer = new CallBackTimer(this, 700);
            _lockManager = new LockManager(this);
            _relationshipManager = new RelationshipManagerShim(this);
            _eventManager = new EventManager(this);
            _obAppsGlobals = new OnBaseAppsGlobals(this);
            _wfGlobals = new WorkflowGlobals(this);
            _wvGlobals = new WorkViewGlobals(this);
            _eisGWGlobals = new EISGatewayGlobals(this);
            _unityGlobals = new UnityGlobals(this);
            _changeControlGlobals = new ChangeControlGlobals(this);
            _onbaseConfigurationGlobals = new OnBaseConfigurationGlobals(this);
            // Documentation requests are grouped up to 100 IDs per server call; the handler
            // resolves each caller's task from the batched result.
            _getItemDocumentationHandler = new BatchTaskHandler<ItemID, RepositoryItemDocumentation>(GetItemDocumentationBatchHandler, 100);
            // Created last, after the globals and managers, so everything it might reach through
            // this repository already exists.
            _repositoryDataHandler = new RepositoryDataHandler(this);
        }

        /// <summary>
        /// Unique ID for each repository
        /// </summary>
        public Guid RepositoryID => _repositoryID;

        /// <summary>
        /// Shared placeholder item owned by this repository, handed out where a real item is
        /// absent.
        /// </summary>
        internal RepositoryItem NullRepositoryItem => _nullRepositoryItem;

        /// <summary>
        /// Gets if the repository is current open or closed.
        /// </summary>
        public RepositoryState State => _state;

        /// <summary>
        /// Number of commands that are queued up and will be saved to the repository when save is called.
        /// </summary>
        public int PendingChanges => _commands.Count;

        /// <summary>
        /// Gets a value indicating whether the repository has any system WF tasks.
        /// </summary>
        /// <param name="cancellation">The cancellation.</param>
        /// <returns><value>true</value> if the repository contains any system WF tasks; otherwise, <value>false</value>.</returns>
        public async Task<bool> HasWFSystemTasksAsync(CancellationToken cancellation = default)
        {
            // Alrighty, so this is an exception. You generally shouldn't call this batched version of the get any items function with just a batch of one, but 
            // we do need it for this scenario when it is called from configtest.
            return await HasAnyItemsAsync<WFTaskList>(RepositoryItemType.WFTask, o => o.IsSystemTask, cancellation);
        }

        /// <summary>
        /// Gets the repository's system WF tasks.
        /// </summary>
        /// <param name="cancellation">The cancellation.</param>
        /// <returns><see cref="WFTaskList"/>'s.</returns>
        public async Task<WFTaskList[]> GetWFSystemTasksAsync(CancellationToken cancellation = default)
        {
            // Materialised to an array so callers get a fixed snapshot of the filtered system
            // tasks.
            return (await GetAllItemsAsync<WFTaskList>(RepositoryItemType.WFTask, o => o.IsSystemTask, cancellation)).ToArray();
        }

        /// <summary>
        /// Outlook Intergation Document Types.
        /// </summary>
        public IEnumerable<DocumentType> OutlookIntegrationDocumentTypes => _outlookIntegrationDocumentTypeList;

        /// <summary>
        /// Gets the webview contact document keyword types
        /// </summary>
        public IEnumerable<KeywordType> WVOutlookIntegrationContactKeywordTypeList => _wvOutlookIntegrationContactKeywordTypeList;

        /// <summary>
        /// Gets the webview email document keyword types
        /// </summary>
        public IEnumerable<KeywordType> WVOutlookIntegrationEmailKeywordTypeList => _wvOutlookIntegrationEmailKeywordTypeList;

        /// <summary>
        /// System keyword types reside in dbkeys table. These provide default settings/security for keyword types added in document add/upload.
        /// </summary>
        public RepositoryItemList<KeywordType> SystemKeywordTypes => _systemKeywordTypeList;

        /// <summary>
        /// A list of the work item properties which are being maintained by this repository instance.
        /// </summary>
        public IEnumerable<KeywordType> WorkItemProperties => _workItemPropertyList;

        /// <summary>
        /// List of all the items that are locked by the current repository.
        /// </summary>
        public LockManager LockManager => _lockManager;

        internal IRelationshipManager RelationshipManager => _relationshipManager;

        /// <summary>
        /// List of all the commands that have been created but no saved back to the repository.
        /// </summary>
        public IEnumerable<Commands.ICommand> Commands => _commands;

        /// <summary>
        /// This is just a shortcut to get the environment that this repository is currently connected to.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Gets the URL of the application server this instance is connected to.
        /// </summary>
        public abstract string AppServerURL { get; }

        /// <summary>
        /// Gets the Name of the DataSource this instance is actually using, is the same as what was passed into the
        /// appserver (either traditional or extended).
        /// </summary>
        public abstract string DataSourceName { get; }

        /// <summary>
        /// Gets the bit indicating whether the currently configuration connection or the static configuration connection
        /// have those new grants.
        /// </summary>
        public abstract bool IsAppServerAdministrator { get; }

        /// <summary>
        /// Gets the bit indicating whether the current logged on user has any config rights.
        /// </summary>
        public abstract bool IsConfigRightsEnabled { get; }

        /// <summary>
        /// Gets the bit indicating whether the current logged on user has the config right of system admin.
        /// </summary>
        public abstract bool HasSystemConfigRight { get; }

        public OnBaseAppsGlobals OnBaseAppsGlobals => _obAppsGlobals;

        public WorkflowGlobals WorkflowGlobals => _wfGlobals;

        public UnityGlobals UnityGlobals => _unityGlobals;

        public WorkViewGlobals WorkViewGlobals => _wvGlobals;

        public EISGatewayGlobals EISGatewayGlobals => _eisGWGlobals;

        public ChangeControlGlobals ChangeControlGlobals => _changeControlGlobals;

        public OnBaseConfigurationGlobals OnBaseConfigurationGlobals => _onbaseConfigurationGlobals;

        /// <summary>
        /// Cache that is cleared at the end of each save.
        /// </summary>
        public Meldanix.Core.Cache Cache => _cache;

        /// <summary>
        /// Gets the Level of Institution Selection in OnBase. This will always be OrgUnit for
        /// OnBase version 15 and higher.
        /// </summary>
        public abstract InstitutionLevel InstitutionLevel { get; }

        public abstract CurrentUserInfo CurrentUser { get; }

        /// <summary>
        /// Returns whether the logged in user is a manager or an administrator.
        /// </summary>
        public abstract bool IsManagerOrAdministrator { get; }

        /// <summary>
        /// Gets whether this repository is connected to a local odbc server.
        /// </summary>
        public abstract bool IsLocalODBC { get; }

        /// <summary>
        /// Gets whether this repository is using user real names.
        /// </summary>
        public abstract bool UseUserRealNames { get; }

        /// <summary>
        /// Returns whether this Repository instance is currently using unicode.
        /// </summary>
        public abstract bool IsUnicode { get; }

        /// <summary>
        /// Indicates whether the database I'm connected to is 64 bit.
        /// </summary>
        public abstract bool Is64BitDatabase { get; }

        /// <summary>
        /// Gets the database provider type used by this repository.
        /// </summary>
        public abstract Meldanix.Data.DatabaseProvider DatabaseProvider { get; }

        /// <summary>
        /// Returns a true/false indicating whether or not a repository is a mobile server or not
        /// </summary>
        public bool IsMRMLicensed => IsProductLicensed(ProductType.MOBILE) ||
                                     IsProductLicensed(ProductType.MOBILE_TIMED_CONCURRENT) ||
                                     IsProductLicensed(ProductType.MOBILE_USER);

        public bool IsDocumentPacketsLicensed { get; protected set; }

        /// <summary>
        /// Indicates whether the repository is currently being reopened.
        /// </summary>
        public bool IsReopening { get; protected set; }

        /// <summary>
        /// The methods for talking to the app server.
        /// </summary>
        public abstract IServerMethods ServerMethods { get; }

        /// <summary>
        /// The configuration for the unity service.
        /// </summary>
        /// <value>The unity service configuration.</value>
        public abstract IUnityConfiguration UnityConfiguration { get; }

        /// <summary>
        /// Gets the request information required for initialization.
        /// </summary>
        /// <value>The information required for initialization.</value>
        /// <remarks>Only use this for new code.</remarks>
        public abstract PreInitialConnectData PreInitialConnectData { get; }

        public System.Progress<RepositoryOnDemandProgressInfo> RepositoryProgress => _repositoryProgress;

        /// <summary>
        /// Implementation specific way to verify if the connection still has permission
        /// </summary>
        public abstract bool HasPermission(ClientPrivilege permission);

        /// <summary>
        ///  Implementation specific way to verify if the connection still has permission
        /// </summary>
        public abstract bool HasPermission(ConfigurationRight permission);

        /// <summary>
        /// Implementation specific way to open the repository.
        /// </summary>
        protected abstract Task<bool> OpenImplAsync(RepositoryItemTypeGroup serializerGroups, PreInitialConnectData preInitialConnectData,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Implementation specific way to close the repository.
        /// </summary>
        protected abstract void CloseImpl(bool logout);

        /// <summary>
        /// Implementation specific way to save the specified commands.
        /// </summary>
        protected abstract Task<SaveImplResults> SaveCoreAsync(IEnumerable<Commands.ICommand> commands, CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Implementation specific way to lock an item.
        /// </summary>
        protected abstract bool TryLockImpl(ILockable lockableItem, bool checkPassword, string password, out LockStatus status);

        /// <summary>
        /// Implementation specific way to unlock an item.
        /// </summary>
        protected abstract void UnlockImpl(ILockable lockableItem);

        protected abstract Task<ElementList> GetServerLocksImplAsync();

        protected abstract Task<ElementList> GetGeneratorBatchesImplAsync();

        protected abstract Task RemoveServerLocksImplAsync(ElementList lockElementList);

        protected abstract Task<bool> RemoveServerGeneratorBatchesImplAsync(long batchID);

        /// <summary>
        /// Lets all repository item listeners know that the repository was refreshed.
        /// This event seems only appropriate for configuration to know, as there isn't
        /// any reason that runtime modules need to know this repository was refreshed.
        /// Most runtime modules just listen to the ID sync event to know the moment where
        /// IDs are fixed and migrated.
        /// </summary>
        public WeakAsyncEventManager<RepositoryRefreshedEventArgs> RefreshedEvent => _repositoryRefreshedWeakEventManager;

        /// <summary>
        /// Gets whether all configuration is retrieved when the repository is opened.
        /// </summary>
        public bool RetrieveAllConfigurationOnOpen => _retrieveAllConfigurationOnOpen;

        /// <summary>
        /// Returns the data of any icons through their id's. This is to allow us to batch requesting
        /// icon information to both reduce request times and to allow optimizations of the icon cache cleanup in Repository.
        /// </summary>
        /// <param name="largeIcons">Specifies if only large icons or small icons should be returned.</param>
        /// <param name="cancellation">A cancellation token.</param>
        /// <returns>The <see cref="DocumentIDAndNameData"/> information for the specified icons.</returns>
        public Task<IEnumerable<DocumentIDAndNameData>> GetIconsInformationAsync(bool largeIcons, CancellationToken cancellation)
        {
            if (largeIcons)
            {
                // The task is created once per icon size and cached; later callers get the same
                // task, even after it completes or faults, so the server is asked at most once per
                // repository instance. The cancellation token of the first caller is the one that
                // governs the request; tokens from later callers are ignored.
                _getLargeIconsTask = (_getLargeIconsTask ?? ServerMethods.GetIconsInformationAsync(largeIcons, cancellation));
                return _getLargeIconsTask;
            }

            // Small icons are cached in a separate task from large icons, so a request for one
            // size never reuses the result of the other.
            _getSmallIconsTask = (_getSmallIconsTask ?? ServerMethods.GetIconsInformationAsync(largeIcons, cancellation));
            return _getSmallIconsTask;
        }

        /// <summary>
        /// Gets the images for the specified ids.
        /// </summary>
        /// <param name="imageIDList">The image identifier list.</param>
        /// <returns>A <see cref="Task" /> that contains the list of images.</returns>
        public abstract Task<Dictionary<long, byte[]>> GetImagesAsync(IEnumerable<long> imageIDList);

        #region GetImages

        /// <summary>
        /// Gets the images for the specified ids.
        /// </summary>
        /// <param name="imageIDList">The image identifier list.</param>
        /// <returns>The list of images.</returns>
        public abstract Dictionary<long, byte[]> GetImages(long[] imageIDList);

        #endregion

        public abstract bool IsUsedInWorkflow(WFLifeCycle lifeCycle);

        public abstract bool IsUsedInWorkflow(WFQueue queue);

        /// <summary>
        /// This function will take a queue and give two things:
        /// out List&lt;RepositoryItem,long&gt; counts - A list of KeyValuePairs that contain item and a long.
        /// bool that is true if the user has reached the limit count (count == 1) (i.e. MaxObjectCount == 3, count == 4)
        /// If the function return false, there was an error retrieving the counts.
        /// </summary>
        /// <remarks>
        /// This function returns a list of key value pair list
        /// the repo item - is the user/group it applies to
        /// the long - is the count of items... 
        /// The bool is a hack to indicate whether the user reached queue left  for a max limit. </remarks>
        /// <param name="queue"></param>
        /// <param name="counts"></param>
        /// <param name="members"></param>
        /// <returns></returns>
        internal abstract bool GetLbWorkCountAssignedToMembers(WFQueue queue, out List<KeyValuePair<RepositoryItem, long>> counts, params RepositoryItem[] members);

        /// <summary>
        /// This function will take a queue and list of users. It will tell you what users own items in a queue, and what
        /// how many items those guys own. It will also return a bool that let's is know if there were more than
        /// one item per user (i.e. if more than 1 item, the user has reached their limit).
        /// </summary>
        /// <param name="queue"></param>
        /// <param name="users"></param>
        /// <param name="counts"></param>
        /// <returns></returns>
        internal abstract bool DoUsersOwnItemsInQueue(WFQueue queue, out List<KeyValuePair<RepositoryItem, long>> counts, List<User> users);

        /// <summary>
        /// This function will take a list of users and a life cycle and determine how many items those users own
        /// from that life cycle. It will return the users, and a counter and a bool that tells you if there were more
        /// than one item. If there was more than one item, that user has reached their limit.
        /// </summary>
        /// <param name="lc"></param>
        /// <param name="users"></param>
        /// <param name="counts"></param>
        /// <returns></returns>
        internal abstract bool DoUsersOwnItemsInLifeCycle(WFLifeCycle lc, out List<KeyValuePair<RepositoryItem, long>> counts, List<User> users);


        /// <summary>
        /// This function will return whether ANY users own items in a life cycle... even 1. This is used for deleting
        /// a life cycle.
        /// </summary>
        /// <param name="lc"></param>
        /// <returns></returns>
        public abstract bool LifeCycleHasItemsOwned(WFLifeCycle lc);

        /// <summary>
        /// Returns whether the specified product is licensed.
        /// </summary>
        public abstract bool IsProductLicensed(ProductType productType);

        /// <summary>
        /// Returns whether the specified session is licensed for the specified product.
        /// </summary>
        public abstract bool IsSessionLicensedForProduct(ISession session, ProductType productType);

        /// <summary>
        /// Builds the in-memory built-in lists in a fixed order; each step is awaited before the
        /// next. Derived classes that override this should call the base so these lists get filled.
        /// </summary>
        protected virtual async Task InitializeAsync(CancellationToken cancellation)
        {
            // Filled before the mail-client lists; GetSystemKeywordType and GetSystemKeywordTypes
            // read from this list.
            await InitializeSystemKeywordsAsync(cancellation);
            // Each call only appends, so running this twice on one instance leaves duplicate
            // entries in the lists.
            await CreateOutlookIntegrationDocumentTypeListAsync(cancellation);
            await CreateWVContactDocTypeKeyWordListAsync(cancellation);
            await CreateWVEmailDocTypeKeyWordListAsync(cancellation);
        }

        /// <summary>
        /// Gets system keyword type identified by the specified ID.
        /// </summary>
        /// <param name="id">The ID of the <see cref="KeywordType" />.</param>
        /// <returns>The <see cref="KeywordType" /> identified by the specified ID.</returns>
        public KeywordType GetSystemKeywordType(ItemID id)
        {
            // Returns null when the ID is not a system keyword type.
            return GetSystemKeywordTypes(id).FirstOrDefault();
        }

        /// <summary>
        /// Gets multiple system keyword types.
        /// </summary>
        /// <param name="ids">The IDs.</param>
        /// <returns>The <see cref="KeywordType" />s identified by the specified IDs.</returns>
        public IEnumerable<KeywordType> GetSystemKeywordTypes(params ItemID[] ids)
        {
            // IDs with no match are skipped, so the result can be shorter than ids, and an empty
            // ids array gives an empty list. A repeated ID yields the same keyword type more than
            // once.
            List<KeywordType> results = new List<KeywordType>();
            foreach (ItemID i in ids)
            {
                KeywordType kt = _systemKeywordTypeList.Find(i);
                if (kt != null)
                {
                    results.Add(kt);
                }
            }

            return results;
        }

        /// <summary>
        /// Many single-ID calls are merged into one server request by the batch handler; the
        /// returned task completes when that batch is answered.
        /// </summary>
        internal Task<RepositoryItemDocumentation> GetItemDocumentationAsync(ItemID id)
        {
            return _getItemDocumentationHandler.AddAsync(id);
        }

        /// <summary>
        /// Runs once per batch gathered by the batch handler, with one completion source per
        /// distinct requested ID. Every completion source gets a result, so no caller of
        /// GetItemDocumentationAsync is left waiting when the server omits an ID.
        /// </summary>
        private async Task GetItemDocumentationBatchHandler(
            Dictionary<ItemID, TaskCompletionSource<RepositoryItemDocumentation>> items)
        {
            ConfigurationLog.Write("Repository::GetItemDocumentationBatchHandler - {0} items", items.Count);

            // ToDictionary throws if the server returns two entries with the same ID. The
            // exception then escapes before any completion source in this batch is set.
            var idDocumentationMap = (await ServerMethods.GetItemDocumentationAsync(items.Keys).ConfigureAwait(false))
                .ToDictionary(x => x.ID);
            foreach (var requestItem in items)
            {
                if (idDocumentationMap.TryGetValue(requestItem.Key, out var responseItem))
                {
                    requestItem.Value.SetResult(responseItem);
                }
                else
                {
                    // An ID with no server entry resolves to documentation with empty strings
                    // rather than null, so callers can read the result without a null check.
                    requestItem.Value.SetResult(new RepositoryItemDocumentation(requestItem.Key, string.Empty, string.Empty));
                }
            }
        }

        /// <summary>
        /// These document types are made locally from fixed IDs and localized names; nothing is
        /// read from the database for them.
        /// </summary>
        private async Task CreateOutlookIntegrationDocumentTypeListAsync(CancellationToken cancellation)
        {
            var odtItems = new[]{
                new {Name = Meldanix.Localization.Strings.GetString("STR_RC_OS_WV_DOC_OUTLOOK_CONTACT"), ID = OutlookIntegrationDocumentTypeID.WVOutlookContact},
                new {Name = Meldanix.Localization.Strings.GetString("STR_RC_OS_WV_DOC_OUTLOOK_EMAIL"), ID = OutlookIntegrationDocumentTypeID.WVOutlookEmail},
            };

            foreach (var item in odtItems)
            {
                // Only the number and name columns are set; every other column keeps its default
                // value.
                doctype odtSchema = new doctype { itemtypenum = item.ID.DatabaseID, itemtypename = item.Name };

                var odtData = new RepositoryItemData();
                // Wraps the row so the item factory can build a DocumentType from it the same way
                // it builds one from loaded data.
                odtData.AddDataObject(odtSchema, "");
                this._outlookIntegrationDocumentTypeList.Add(await RepositoryItemFactory.CreateAsync<DocumentType>(this, RepositoryItemType.DocumentType, odtData, cancellation));
            }
        }

        /// <summary>
        /// Builds one keyword type per fixed email field. The list order here is the order exposed
        /// by WVOutlookIntegrationEmailKeywordTypeList.
        /// </summary>
        private async Task CreateWVEmailDocTypeKeyWordListAsync(CancellationToken cancellation)
        {
            var odtItems = new[]{
                new {Name = Meldanix.Localization.Strings.GetString("Alternate Recipient Allowed"), ID = WVOutlookEmailDocTypeKeyWordTypeID.AlternateRecipientAllowed},
                new {Name = Meldanix.Localization.Strings.GetString("Body"), ID = WVOutlookEmailDocTypeKeyWordTypeID.Body},
                new {Name = Meldanix.Localization.Strings.GetString("Cc (Display Name)"), ID = WVOutlookEmailDocTypeKeyWordTypeID.CcDisplayName},
                new {Name = Meldanix.Localization.Strings.GetString("Cc ( SMTP Address)"), ID = WVOutlookEmailDocTypeKeyWordTypeID.CcSMTPAddress},
                new {Name = Meldanix.Localization.Strings.GetString("Creation Time"), ID = WVOutlookEmailDocTypeKeyWordTypeID.CreationTime},
                new {Name = Meldanix.Localization.Strings.GetString("Entry ID"), ID = WVOutlookEmailDocTypeKeyWordTypeID.EntryID},
                new {Name = Meldanix.Localization.Strings.GetString("Expiry Time"), ID = WVOutlookEmailDocTypeKeyWordTypeID.ExpiryTime},
                new {Name = Meldanix.Localization.Strings.GetString("From (Display Name)"), ID = WVOutlookEmailDocTypeKeyWordTypeID.FromDisplayName},
                new {Name = Meldanix.Localization.Strings.GetString("From (SMTP Address)"), ID = WVOutlookEmailDocTypeKeyWordTypeID.FromSMTPAddress},
                new {Name = Meldanix.Localization.Strings.GetString("Importance"), ID = WVOutlookEmailDocTypeKeyWordTypeID.Importance},
                new {Name = Meldanix.Localization.Strings.GetString("Message Type"), ID = WVOutlookEmailDocTypeKeyWordTypeID.MessageType},
                new {Name = Meldanix.Localization.Strings.GetString("Number of Attachments"), ID = WVOutlookEmailDocTypeKeyWordTypeID.NumberofAttachments},
                new {Name = Meldanix.Localization.Strings.GetString("Read Receipt"), ID = WVOutlookEmailDocTypeKeyWordTypeID.ReadReceipt},
                new {Name = Meldanix.Localization.Strings.GetString("Received Time"), ID = WVOutlookEmailDocTypeKeyWordTypeID.ReceivedTime},
                new {Name = Meldanix.Localization.Strings.GetString("Sensitivity"), ID = WVOutlookEmailDocTypeKeyWordTypeID.Sensitivity},
                new {Name = Meldanix.Localization.Strings.GetString("Submit Time"), ID = WVOutlookEmailDocTypeKeyWordTypeID.SubmitTime},
                new {Name = Meldanix.Localization.Strings.GetString("Subject"), ID = WVOutlookEmailDocTypeKeyWordTypeID.Subject},
                new {Name = Meldanix.Localization.Strings.GetString("To (Display Name)"), ID = WVOutlookEmailDocTypeKeyWordTypeID.ToDisplayName},
                new {Name = Meldanix.Localization.Strings.GetString("To (SMTP Address)"), ID = WVOutlookEmailDocTypeKeyWordTypeID.ToSMTPAddress},
            };

            foreach (var item in odtItems)
            {
                // Each keyword type is built from a bare row holding only its fixed number and
                // localized name.
                keytypetable keyTypeSchema = new keytypetable { keytypenum = item.ID.DatabaseID, keytype = item.Name };

                var keytypeData = new RepositoryItemData();
                keytypeData.AddDataObject(keyTypeSchema, "");
                this._wvOutlookIntegrationEmailKeywordTypeList.Add(await RepositoryItemFactory.CreateAsync<KeywordType>(this, RepositoryItemType.KeywordType, keytypeData, cancellation));
            }
        }
    }
}
