/*
 * Wraps an IServerMethods connection as a Repository. CreateAsync builds the instance and runs
 * base initialization. OpenImplAsync does the initial connect: it checks the server version and
 * fills the user, privilege, license and module-global state, which CloseImpl later clears. Most
 * other members pass straight through to the Workflow, WorkView, Notifications or ScanProcess
 * sub-services of _serverMethods, usually with an item's DatabaseID. SaveCoreAsync sends the
 * queued commands in one call, then writes the server's allocated IDs, style IDs and refreshed
 * data back onto in-memory items, leaving last-modified info for OnPostSaveAsync to apply.
 * Locking, reconnect handling and a private reader that groups package XML by item type complete
 * the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.TaskDialog;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Configuration.Repository.ServerMethods.SOAImpl;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Newtonsoft.Json;
using Meldanix.Unity.Configuration;

namespace Meldanix.Configuration.Repository.Server
{
    public class ServerRepository : Repository
    {
        /// <summary>
        /// Set from the initial-connect results only after ValidateAppServerVersion has accepted
        /// it, so a stored value always matches the studio's major, minor and build.
        /// </summary>
        private Version _appServerVersion;
        /// <summary>
        /// Null until OnInitialConnectAsync runs and null again after CloseImpl; DisplayName checks
        /// for this, but IsManagerOrAdministrator dereferences it directly.
        /// </summary>
        private CurrentUserInfo _currentUserInfo;
        private bool _isAppServerAdministrator;
        private bool _isConfigRightsEnabled;
        private bool _hasSystemConfigRight;
        private bool _useUserRealNames;
        private InstitutionLevel _institutionLevel;
        /// <summary>
        /// Replaced as a whole by BuildProductsLicensedInformationAsync on each open rather than
        /// cleared and refilled; IsProductLicensed reads it.
        /// </summary>
        private HashSet<long> _licensedProducts;
        /// <summary>
        /// Readonly sets are cleared and refilled on connect and cleared on close, so the same
        /// instances live for the whole repository lifetime and privileges never pile up across
        /// reconnects.
        /// </summary>
        private readonly HashSet<ClientPrivilege> _privileges = new HashSet<ClientPrivilege>();
        private readonly HashSet<ConfigurationRight> _configurationRights = new HashSet<ConfigurationRight>();
        /// <summary>
        /// Held between SaveCoreAsync and OnPostSaveAsync; a non-null value means a save produced
        /// last-modified data that has not yet been applied.
        /// </summary>
        private Dictionary<RepositoryItemType, Dictionary<long, RepositoryItemLastModifiedInfo>> _lastModifiedItemInfo;
        private bool _isUnicode;
        private bool _is64BitDatabase;
        private Meldanix.Data.DatabaseProvider _databaseProvider;
        private readonly IServerMethods _serverMethods;
        /// <summary>
        /// Kept from the last OpenImplAsync so ReopenAsync can open again with the same serializer
        /// groups.
        /// </summary>
        private RepositoryItemTypeGroup _serializerGroups;

        protected internal const string SERVICE_PROVIDER = @"OnBase\Studio";
        /// <summary>
        /// Static, so one Unity configuration per repository is shared across all ServerRepository
        /// instances; reads and writes happen only inside lock (_slock) in
        /// GetUnityConfigurationForRepository.
        /// </summary>
        private static Dictionary<Repository, IUnityConfiguration> _repository2UnityConfiguration = new Dictionary<Repository, IUnityConfiguration>();
        /// <summary>
        /// Starts as a default instance and is replaced by whatever OpenImplAsync receives;
        /// ReopenAsync passes the stored value back in.
        /// </summary>
        private PreInitialConnectData _preInitialConnectData = new PreInitialConnectData();
        /// <summary>
        /// Lazy so the service client and session ID are only requested when UnityConfiguration is
        /// first read, which needs a connected session.
        /// </summary>
        private Lazy<IUnityConfiguration> _unityConfiguration;


        // Special IDs used throughout the calgary repository
        public enum SpecialUserID : long
        {
            /// <summary>
            /// Fixed database IDs compared against CurrentUser.DatabaseID by
            /// IsManagerOrAdministrator.
            /// </summary>
            Administrator = 1,
            Manager = 2,
            InternalSystem = 3
        }

        /// <summary>
        /// Private; CreateAsync is the only way to build an instance, which ensures InitializeAsync
        /// runs before the repository is handed out.
        /// </summary>
        private ServerRepository(IServerMethods serverMethods)
        {
            _serverMethods = serverMethods;
            // Only the ServerMethodsImpl implementation gets a back-reference to this repository;
            // other IServerMethods implementations are used as given.
            if (_serverMethods is ServerMethodsImpl soaImpl)
            {
                //We can fan this out into a more generic model to support custom implementations at a later time if needed
                soaImpl.SetRepository(this);
            }
            // The lambda captures this, so the dictionary key is this repository and the lookup
            // runs on first access of UnityConfiguration.
            _unityConfiguration = new Lazy<IUnityConfiguration>(() => GetUnityConfigurationForRepository(this));
        }

        #region Repository Overrides - Implementation for ServerRepository

        /// <summary>
        /// Builds "source - user (url)" from the parts that exist. For example, DataSourceName
        /// "Prod", user "Ann" and AppServerURL "srv" give "Prod - Ann (srv)"; with no user it is
        /// "Prod (srv)", and with a blank URL the parenthesised part is dropped.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                var temp = String.Empty;
                if (!String.IsNullOrWhiteSpace(this._serverMethods.AppServerURL))
                {
                    temp = " (" + this._serverMethods.AppServerURL + ")";
                }

                if (_currentUserInfo != null)
                {
                    return _serverMethods.DataSourceName + " - " + this._currentUserInfo.DisplayName + temp;
                }

                return this._serverMethods.DataSourceName + temp;
            }
        }

        public override string AppServerURL => this._serverMethods.AppServerURL;

        public override string DataSourceName => this._serverMethods.DataSourceName;

        public override CurrentUserInfo CurrentUser => this._currentUserInfo;

        /// <summary>
        /// Only meaningful while a user is connected, since CloseImpl sets _currentUserInfo to
        /// null; true for the two SpecialUserID values 1 and 2.
        /// </summary>
        public override bool IsManagerOrAdministrator
        {
            get
            {
                return this._currentUserInfo.DatabaseID == (long)SpecialUserID.Administrator ||
                       this._currentUserInfo.DatabaseID == (long)SpecialUserID.Manager;
            }
        }

        /// <summary>
        /// True for any IServerMethods that is not ServerMethodsImpl, so a connection is classified
        /// by its implementation type alone.
        /// </summary>
        public override bool IsLocalODBC
        {
            get
            {
                return !(this._serverMethods is ServerMethodsImpl);
            }
        }

        public Version AppServerVersion => _appServerVersion;

        public override bool IsAppServerAdministrator => _isAppServerAdministrator;

        public override bool IsConfigRightsEnabled => this._isConfigRightsEnabled;

        public override bool HasSystemConfigRight => this._hasSystemConfigRight;
        
        public override InstitutionLevel InstitutionLevel => this._institutionLevel;

        public override bool UseUserRealNames => _useUserRealNames;

        public override bool IsUnicode => this._isUnicode;

        public override bool Is64BitDatabase => this._is64BitDatabase;

        public override Meldanix.Data.DatabaseProvider DatabaseProvider => this._databaseProvider;

        public override IServerMethods ServerMethods => this._serverMethods;

        public override IUnityConfiguration UnityConfiguration => _unityConfiguration.Value;
        
        public override PreInitialConnectData PreInitialConnectData => _preInitialConnectData;

        /// <summary>
        /// Construction and the asynchronous base initialization are split so the awaitable setup
        /// can run; callers receive the repository only after InitializeAsync completes.
        /// </summary>
        public static async Task<ServerRepository> CreateAsync(IServerMethods serverMethods, CancellationToken cancellation)
        {
            var serverRepository = new ServerRepository(serverMethods);
            await serverRepository.InitializeAsync(cancellation);
            return serverRepository;
        }
        #endregion

        #region Repository Overrides - ServerRepository only implementations

        /// <summary>
        /// Each locking-password member forwards the life cycle's DatabaseID to the Workflow
        /// service; success and the error message come straight from the server call.
        /// </summary>
        public bool SetLifeCycleConfigurationLockingPassword(WFLifeCycle lifeCycle, string password, out string errorMsg)
        {
            return _serverMethods.Workflow.SetLifeCycleConfigurationLockingPassword(lifeCycle.DatabaseID, password, out errorMsg);
        }

        public bool ChangeLifeCycleConfigurationLockingPassword(WFLifeCycle lifeCycle, string oldPassword, string newPassword, out string errorMessage)
        {
            return _serverMethods.Workflow.ChangeLifeCycleConfigurationLockingPassword(lifeCycle.DatabaseID, oldPassword, newPassword, out errorMessage);
        }
        
        public void RemoveLifeCycleConfigurationLockingPassword(WFLifeCycle lifeCycle, string password)
        {
            _serverMethods.Workflow.RemoveLifeCycleConfigurationLockingPassword(lifeCycle.DatabaseID, password);
        }

        public bool IsLifeCycleConfigurationLocked(WFLifeCycle lifeCycle)
        {
            return _serverMethods.Workflow.IsLifeCycleConfigurationLocked(lifeCycle.DatabaseID);
        }
        
        /// <summary>
        /// The application members take a raw application ID rather than an item and forward it
        /// unchanged to the WorkView service.
        /// </summary>
        public void SetApplicationConfigurationLockingPassword(long applicationId, string password)
        {
            _serverMethods.WorkView.SetApplicationConfigurationLockingPassword(applicationId, password);
        }

        public void RemoveApplicationConfigurationLockingPassword(long applicationId, string password)
        {
            _serverMethods.WorkView.RemoveApplicationConfigurationLockingPassword(applicationId, password);
        }

        public void RemoveApplicationConfigurationLockingPasswordWithoutPassword(long applicationId)
        {
            _serverMethods.WorkView.RemoveApplicationConfigurationLockingPasswordWithoutPassword(applicationId);
        }

        public bool IsApplicationConfigurationLocked(long applicationId)
        {
            return _serverMethods.WorkView.IsApplicationConfigurationLocked(applicationId);
        }

        public long GetApplicationFlags(long applicationId)
        {
            return _serverMethods.WorkView.GetApplicationFlags(applicationId);
        }

        public string GetResponsiveAppsConfiguration()
        {
            return _serverMethods.WorkView.GetResponsiveAppsConfiguration();
        }

        public Task<string> GetWVAppValidationReport(long reportDocumentID)
        {
            return _serverMethods.WorkView.GetWVAppValidationReportAsync(reportDocumentID);
        }
        #endregion

        #region ReopenAsync

        /// <summary>
        /// Reopens a closed repository with the settings from the last open. It throws
        /// InvalidOperationException unless State is Closed. IsReopening stays true for the whole
        /// sequence and is reset in finally, including when HandleClose refuses and the method
        /// returns early.
        /// </summary>
        public async Task ReopenAsync(CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            if (State != RepositoryState.Closed)
            {
                throw new InvalidOperationException();
            }
            try
            {
                IsReopening = true;
                // HandleClose is called with false; when it returns false nothing is rebuilt and
                // the repository stays closed.
                if (!HandleClose(false))
                {
                    return;
                }
                // Fresh data handler and relationship manager are created before OpenAsync so the
                // reopened session does not reuse state from the previous one.
                _repositoryDataHandler = new RepositoryDataHandler(this);
                _relationshipManager = new RelationshipManagerShim(this);
                // Reuses _serializerGroups and _preInitialConnectData stored by OpenImplAsync
                // together with the base _retrieveAllConfigurationOnOpen flag, so the reopen
                // mirrors the first open.
                await OpenAsync(_serializerGroups, _retrieveAllConfigurationOnOpen, _preInitialConnectData, cancellation, progress).ConfigureAwait(false);
                // Passing null signals a refresh with no specific modification result after the
                // reopen.
                await OnRefreshedAsync(null);
            }
            finally
            {
                IsReopening = false;
            }
        }
        #endregion

        #region Privileges

        /// <summary>
        /// Looks up or creates the Unity configuration for a repository under _slock, so concurrent
        /// first reads create only one entry per repository. The service client and session ID come
        /// from the repository's ServerMethods at creation time and are fixed in the cached entry.
        /// </summary>
        private IUnityConfiguration GetUnityConfigurationForRepository(Repository repository)
        {
            IUnityConfiguration unityConfiguration;
            lock (_slock)
            {
                if (!_repository2UnityConfiguration.TryGetValue(repository, out unityConfiguration))
                {
                    repository.ServerMethods.GetServiceClientAndSessionId(out var client, out var sessionId);
                    var config = new UnityConfiguration((IServiceClientInternal)client, sessionId);
                    // Wraps the raw UnityConfiguration together with this repository before
                    // caching it.
                    unityConfiguration = new RepUnityConfiguration(this, config);
                    _repository2UnityConfiguration.Add(repository,unityConfiguration);
                }
            }
            return unityConfiguration;
        }

        /// <summary>
        /// Administrators and managers always get the three listed privileges. For example, user ID
        /// 2 asking for WFWebService gets true even when the server sent no such privilege; every
        /// other privilege is a plain lookup in the set filled at connect.
        /// </summary>
        public override bool HasPermission(ClientPrivilege permission)
        {
            // Note: Install-time tasks happen in server code, disregarding privileges.
            if (IsManagerOrAdministrator)
            {
                switch (permission)
                {
                    case ClientPrivilege.WFFilterTimeSettingsConfig:
                    case ClientPrivilege.WFFilterTimeSettingsModify:
                    case ClientPrivilege.WFWebService:
                        return true;
                }
            }
            return _privileges.Contains(permission);
        }

        /// <summary>
        /// No administrator shortcut here: configuration rights come only from what the server
        /// returned at connect.
        /// </summary>
        public override bool HasPermission(ConfigurationRight permission)
        {
            return _configurationRights.Contains(permission);
        }
        #endregion

        #region Loading Methods
        
        /// <summary>
        /// Runs the server handshake and copies its results into repository fields and the global
        /// objects for each module. The version check comes first, so when it throws no user,
        /// privilege or global state from this connect has been stored yet.
        /// </summary>
        private async Task OnInitialConnectAsync(PreInitialConnectData preInitialConnectData)
        {
            Version studioVersion = OnBaseInformation.GetVersion();
            var results = await _serverMethods.OnInitialConnectAsync(studioVersion).ConfigureAwait(false);
            this._appServerVersion = results.AppServerVersion;
            ValidateAppServerVersion(studioVersion, this._appServerVersion);

            this._currentUserInfo = new CurrentUserInfo(results.UserID, results.UserName,
                results.UserDisplayName, results.IsUserInstitutionalSuperUser);

            this._isAppServerAdministrator = results.IsAppServerAdministrator;
            this._hasSystemConfigRight = results.HasSystemConfigRight;
            this._isUnicode = results.DatasourceIsUnicode;
            this._is64BitDatabase = results.Is64BitDatabase;
            this._databaseProvider = results.DatabaseProvider;

            // Clear before AddRange so a reconnect replaces the previous user's privileges instead
            // of merging with them.
            this._privileges.Clear();
            CollectionUtils.AddRange(this._privileges, results.ClientPrivileges);

            this._configurationRights.Clear();
            CollectionUtils.AddRange(this._configurationRights, results.ConfigurationRights);

            //Onbase Apps
            OnBaseAppsGlobals.IsOnBaseAppsEnabled = results.OnBaseAppsEnabled;
            
            //Workflow
            WorkflowGlobals.IsWorkflowLicensed = results.WorkflowLicensed;
            WorkflowGlobals.IsWorkflowEnabled = results.WorkflowEnabled;
            WorkflowGlobals.MaximumAllowedLifeCycles = results.MaximumAllowedLifeCycles;
            WorkflowGlobals.IsWorkflowAdministrator = results.IsWorkflowAdministrator;
            WorkflowGlobals.DatabaseContainsCallWebServiceSOAPToolkitActions = results.DatabaseContainsCallWebServiceSOAPToolkitActions;
            WorkflowGlobals.CanCreateWorkflowUnitySchedulerTasks = results.CanCreateWorkflowUnitySchedulerTasks;
            // System task and event configuration is allowed only when no workflow scope migration
            // is pending, according to the pre-connect data passed in by the caller.
            WorkflowGlobals.AllowSystemTaskAndEventConfiguration = !preInitialConnectData.Workflow.ScopeMigrationRequired;

            //WorkView
            WorkViewGlobals.IsWorkViewLicensed = results.WorkViewLicensed;
            WorkViewGlobals.IsWorkViewEnabled = results.WorkViewEnabled;

            //EIS Gateway and Brokers
            EISGatewayGlobals.IsEISGatewayLicensed = results.IsEISGatewayLicensed;
            EISGatewayGlobals.IsProductionDatabase = results.IsProductionDatabase;
            EISGatewayGlobals.IsEISMessageBrokerLicensed = results.IsEISMessageBrokerLicensed;

            var eisBrokerSettings = results.EISBrokerSettings;
            // Broker settings are optional; when absent the previous EISGatewayGlobals values are
            // left untouched. Convert.ToInt64 turns a null property into 0 and throws on text that
            // is not numeric.
            if (eisBrokerSettings != null)
            {
                this.EISGatewayGlobals.ArchiveCheck = Convert.ToInt64(eisBrokerSettings.GetProperty("ArchiveCheck"));
                this.EISGatewayGlobals.BrokerCheck = Convert.ToInt64(eisBrokerSettings.GetProperty("BrokerCheck"));
                this.EISGatewayGlobals.MaxDequeueSize = Convert.ToInt64(eisBrokerSettings.GetProperty("MaxDequeueMsgSize"));
                this.EISGatewayGlobals.MaxDequeueNumMsgs = Convert.ToInt64(eisBrokerSettings.GetProperty("MaxDequeueNumMsgs"));
                this.EISGatewayGlobals.DeleteFaultsAfterDays = Convert.ToInt64(eisBrokerSettings.GetProperty("DeleteFaultAfterNDays"));
                this.EISGatewayGlobals.DeleteCheck = Convert.ToInt64(eisBrokerSettings.GetProperty("DeleteCheck"));
            }

            //Document Packets
            IsDocumentPacketsLicensed = results.DocumentPacketsLicensed;

            var wvSystemPaths = results.WVSystemPaths;
            // Each WorkView dictionary block below is applied only when the server returned it, so
            // missing blocks keep whatever the globals already held.
            if (wvSystemPaths != null)
            {
                WorkViewGlobals.StylesheetPath = Convert.ToString(wvSystemPaths["styleSheetPath"]);
                WorkViewGlobals.ResourcePath = Convert.ToString(wvSystemPaths["resourcePath"]);
                WorkViewGlobals.ResourceBackupPath = Convert.ToString(wvSystemPaths["resourceBackupPath"]);
            }

            var wvOptions = results.WVOptions;
            if (wvOptions != null)
            {
                bool temp;
                // TryParse guards mean a missing or unparsable option leaves the global at its
                // previous value instead of throwing.
                if (bool.TryParse(Convert.ToString(wvOptions["defaultTrackChanges"]), out temp))
                {
                    WorkViewGlobals.DefaultTrackChanges = temp;
                }
                if (bool.TryParse(Convert.ToString(wvOptions["defaultTrackMemoChanges"]), out temp))
                {
                    WorkViewGlobals.DefaultTrackMemoChanges = temp;
                }
                long tempLong;
                if (long.TryParse(Convert.ToString(wvOptions["defaultDocumentType"]), out tempLong))
                {
                    WorkViewGlobals.DefaultDocumentType = tempLong;
                }
                if (long.TryParse(Convert.ToString(wvOptions["StaticFolderSort"]), out tempLong))
                {
                    // The numeric option is cast directly to StaticFolderSort, so any long the
                    // server returns becomes an enum value without a range check.
                    WorkViewGlobals.DefaultStaticFolderSort = (Meldanix.WorkView.StaticFolderSort)tempLong;
                }
                if (long.TryParse(Convert.ToString(wvOptions["ShowFilterCountsDefault"]), out tempLong))
                {
                    // Stored as a number; only exactly 1 turns filter counts on, so 0, 2 or -1 all
                    // give false.
                    WorkViewGlobals.ShowFilterCount = tempLong == 1;
                }
                if (bool.TryParse(Convert.ToString(wvOptions["expandRelatedAttrsInHistory"]), out temp))
                {
                    WorkViewGlobals.UseObjectNameInsteadOfObjectID = temp;
                }
                if (bool.TryParse(Convert.ToString(wvOptions["showViewAttributeLabelsByDefault"]), out temp))
                {
                    WorkViewGlobals.ShowViewAttributeLabelsByDefault = temp;
                }
                WorkViewGlobals.MobileAppsPath = Convert.ToString(wvOptions["mobileAppsPath"]);
                WorkViewGlobals.DefaultResponsiveAppsApi = Convert.ToString(wvOptions["defaultResponsiveAppsApi"]);
                // Unlike the other options, this one has an explicit fallback: an unparsable or
                // missing value sets 2000 rather than keeping the old value.
                if (long.TryParse(Convert.ToString(wvOptions["defaultFilterMaxResults"]), out tempLong))
                {
                    WorkViewGlobals.DefaultFilterMaxResults = tempLong;
                }
                else
                {
                    WorkViewGlobals.DefaultFilterMaxResults = 2000;
                }

                if (bool.TryParse(Convert.ToString(wvOptions["pcEnabled"]), out temp))
                {
                    WorkViewGlobals.EnablePerceptiveContent = temp;
                }
            }

            var wvPerceptiveSettings = results.WVPerceptiveSettings;
            if (wvPerceptiveSettings != null)
            {
                WorkViewGlobals.PCApiURL = Convert.ToString(wvPerceptiveSettings["pcAPIUrl"]);
                WorkViewGlobals.PCApiUserName = Convert.ToString(wvPerceptiveSettings["pcAPIUser"]);
                WorkViewGlobals.PCApiUserPassword = Convert.ToString(wvPerceptiveSettings["pcAPIPassword"]);
                WorkViewGlobals.PCDefaultViewId = Convert.ToString(wvPerceptiveSettings["pcDefaultViewId"]);
                WorkViewGlobals.PCOpenURL = Convert.ToString(wvPerceptiveSettings["pcWebOpenUrl"]);
                // The open URL is the base value with this suffix appended when the suffix is
                // non-empty. For example, a base of "a/" and a suffix of "b" give "a/b".
                var pcWebOpenUrlEx = Convert.ToString(wvPerceptiveSettings["pcWebOpenUrlEx"]);
                //This will build up the full PCOpenURL from the DB values
                if (StringUtils.IsNotNullOrEmpty(pcWebOpenUrlEx))
                {
                    WorkViewGlobals.PCOpenURL = WorkViewGlobals.PCOpenURL + pcWebOpenUrlEx;
                }
                WorkViewGlobals.PCAutonamePattern = Convert.ToString(wvPerceptiveSettings["pcDefaultAutoNamePattern"]);
            }
            this.WorkViewGlobals.IsWorkViewSchemaPresent = results.IsWorkViewSchemaPresent;

            this._isConfigRightsEnabled = results.IsConfigRightsEnabled;
            this._useUserRealNames = results.UseRealNames;
            // The raw server number is cast to InstitutionLevel unchecked; CloseImpl later sets it
            // to -1.
            this._institutionLevel = (InstitutionLevel)results.InstitutionLevel;

            var workflowGlobals = results.WorkflowGlobals;
            // Initialize is called even when results.WorkflowGlobals is null, so handling of a
            // missing block is left to Initialize.
            this.WorkflowGlobals.Initialize(workflowGlobals);

            var changeControlGlobals = results.ChangeControlGlobals;
            if (changeControlGlobals != null)
            {
                this.ChangeControlGlobals.EvmUrl = Convert.ToString(changeControlGlobals["evmUrl"]);
            }

            var obConfigurationGlobals = results.OnBaseConfigurationGlobals;
            if (obConfigurationGlobals != null)
            {
                this.OnBaseConfigurationGlobals.ObConfigUrl = Convert.ToString(obConfigurationGlobals["obConfigUrl"]);
            }
        }

        private static void ValidateAppServerVersion(Version studioVersion, Version appServerVersion)
        {
            // Built outside the try block, so a studio version that cannot be rebuilt, such as one
            // with Build -1, throws its own exception rather than the unsupported-version message.
            Version studioMajorMinorBuildVersion = new Version(studioVersion.Major, studioVersion.Minor, studioVersion.Build);
            bool validatedStudioVersion = false;
            try
            {
                // A null server version or one without a build component fails here; the catch
                // turns that into the same unsupported-version error as a mismatch.
                Version appServerMajorMinorBuildVersion = new Version(appServerVersion.Major, appServerVersion.Minor, appServerVersion.Build);
                
                //we can be more restrictive as need dictates. 
                //There is a possibility that the versions may only partially match but will still work together 
                //if one is a released version. 
                if (appServerMajorMinorBuildVersion != studioMajorMinorBuildVersion)
                {                    
                    validatedStudioVersion = true;
                }
            }
            catch (Exception)
            {
                validatedStudioVersion = true;
            }

            if (validatedStudioVersion)
            {
                // The message is localized and formatted with the studio's three-part version.
                throw new Exception(Strings.GetString("STR_UNSUPP_APPSRV_VERSION",
                    studioMajorMinorBuildVersion));
            }
        }

        #endregion

        #region Lock Methods

        /// <summary>
        /// The Unlock...Impl helpers release the server-side lock by database ID; UnlockImpl
        /// selects which one to call.
        /// </summary>
        private void UnlockLifeCycleImpl(WFLifeCycle lifeCycle)
        {
            _serverMethods.Workflow.ReleaseLifeCycleLock(lifeCycle.ID.DatabaseID);
        }

        private void UnlockNotificationImpl(Notification notification)
        {
            _serverMethods.Notifications.ReleaseNotificationLock(notification.ID.DatabaseID);
        }

        private void UnlockScanProcessImpl(ScanProcess scanProcess)
        {
            _serverMethods.ScanProcess.ReleaseScanProcessLock(scanProcess.ID.DatabaseID);
        }

        private void UnlockWVMobileAppImpl(WVMobileApp mobileApp)
        {
            _serverMethods.WorkView.ReleaseMobileAppLock(mobileApp.DatabaseID);
        }

        #endregion

        /// <summary>
        /// Fetches the licensed product codes into a new set and logs how long the call took;
        /// IsProductLicensed checks membership by casting a ProductType to long.
        /// </summary>
        private async Task BuildProductsLicensedInformationAsync()
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            HashSet<long> licensedProducts = new HashSet<long>(await _serverMethods.GetProductCodesAsync());
            this._licensedProducts = licensedProducts;
            ConfigurationLog.Write("Retrieved license informaton ({0} ms)", stopwatch.ElapsedMilliseconds);
        }

        #region Repository Specific Implementation
        
        /// <summary>
        /// Stores the serializer groups and pre-connect data first so ReopenAsync can reuse them
        /// even if this open fails. Progress is reported only after the handshake has succeeded and
        /// before licenses are fetched. Any failure in either step disconnects the server session
        /// and rethrows the original exception; success always returns true.
        /// </summary>
        protected override async Task<bool> OpenImplAsync(RepositoryItemTypeGroup serializerGroups, PreInitialConnectData preInitialConnectData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            this._serializerGroups = serializerGroups;
            this._preInitialConnectData = preInitialConnectData;
            try
            {
                await OnInitialConnectAsync(preInitialConnectData).ConfigureAwait(false);
                if(progress != null)
                {
                    progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.RepositoryItemRetrievalStarted));
                }
                await BuildProductsLicensedInformationAsync().ConfigureAwait(false);
            }
            catch
            {
                //If we couldn't open the session, we need to disconnect
                this.ServerMethods.Disconnect();
                throw;
            }
            return true;
        }

        /// <summary>
        /// Only a logout disconnects the server session; a plain close keeps the connection but
        /// drops the user, privilege, rights and admin flags so permission checks no longer reflect
        /// the old session.
        /// </summary>
        protected override void CloseImpl(bool logout)
        {
            if (logout)
            {
                this.ServerMethods.Disconnect();
            }
            this._institutionLevel = (InstitutionLevel)(-1);
            this._isAppServerAdministrator = false;
            this.WorkflowGlobals.IsWorkflowAdministrator = false;
            this.WorkViewGlobals.IsWorkViewSchemaPresent = false;
            this._currentUserInfo = null;
            this._privileges.Clear();
            this._configurationRights.Clear();
        }

        /// <summary>
        /// Sends all commands to the server in one call and turns the response into
        /// SaveImplResults. Validation errors return Result false with those errors attached.
        /// Otherwise it maps new IDs and styles onto local items, refreshes data and task
        /// configuration, and keeps last-modified info for OnPostSaveAsync. Exceptions from the
        /// save call itself propagate, while failures while processing the response are only
        /// logged.
        /// </summary>
        protected override async Task<SaveImplResults> SaveCoreAsync(IEnumerable<ICommand> commands, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var newItemsSavedList = new List<RepositoryItem>();
            var results = new SaveImplResults
            {
                Result = false,
                UserCancelled = false,
                ValidationResults = null,
                PostSaveContext = new PostRepositorySaveContext(this)
                {
                    NewItemList = newItemsSavedList
                }
            };

            SaveRepositoryResults saveResults;
            // The using block disposes SaveCommandsInfo as soon as the server call returns, before
            // any response processing.
            using (SaveCommandsInfo savedCommandsInfo = await SaveCommandsInfo.CreateAsync(commands, cancellation).ConfigureAwait(false))
            {
                Version studioVersion = OnBaseInformation.GetVersion();
                // The studio version goes with the save so the server can check it against the
                // client version.
                saveResults = await _serverMethods.SaveRepositoryAsync(savedCommandsInfo, studioVersion, cancellation, progress).ConfigureAwait(false);    
            }

            try
            {
                if ((saveResults.ValidationErrors != null) && saveResults.ValidationErrors.ContainsErrors)
                {
                    results.ValidationResults = saveResults.ValidationErrors;
                    results.Result = false;
                    return results;
                }

                // At this point, we know that we have successfully saved the items.
                results.ValidationResults = new CommandValidationResults();

                // Populate the post-repository save context.
                results.PostSaveContext.AllocatedIDs = saveResults.AllocatedIDs;

                #region Set DatabaseIDs for Items

                // Maps each temporary ID to its server ID. Life cycle states are handled
                // differently: ScopeID names the owning life cycle, and OldID and NewID are passed
                // to SetShapeID as a shape ID change. Every other item gets its new database ID
                // and is listed as a newly saved item for the post-save context.
                foreach (SaveRepositoryResults.AllocatedIDInfo info in saveResults.AllocatedIDs)
                {
                    if (info.Type == RepositoryItemType.WFLifeCycleState)
                    {
                        WFLifeCycle lifeCycle = await this.TryGetRepositoryItemAsync<WFLifeCycle>(new ItemID(RepositoryItemType.WFLifeCycle, info.ScopeID), cancellation);
                        if (lifeCycle != null)
                        {
                            lifeCycle.SetShapeID(info.OldID, info.NewID);
                        }
                    }
                    else
                    {
                        RepositoryItem item = await this.TryGetRepositoryItemAsync<RepositoryItem>(new ItemID(info.Type, info.OldID), cancellation);
                        if (item != null)
                        {
                            await item.SetDatabaseIDAsync(info.NewID);
                            newItemsSavedList.Add(item);
                        }
                    }
                }
                // Runs after every individual item has its new database ID, so references between
                // items can be rewritten with final IDs.
                await UpdateRepositoryItemsWithNewIDsAsync(saveResults.AllocatedIDs);

                // Style ID lookups use the item's current ID, so they must come after the ID
                // remapping above.
                foreach (SaveRepositoryResults.AllocatedGraphicalStyleIDInfo info in saveResults.AllocatedGraphicalStyleIDs)
                {
                    RepositoryItem item = await this.TryGetRepositoryItemAsync<RepositoryItem>(new ItemID(info.Type, info.ID), cancellation);
                    if (item != null)
                    {
                        item.SetGraphicalStyleID(info.StyleID);
                    }
                }

                foreach (SaveRepositoryResults.AllocatedLifeCycleShapeStyleIDInfo info in saveResults.AllocatedLifeCycleShapeStyleIDs)
                {
                    WFLifeCycle lifeCycle = await this.TryGetRepositoryItemAsync<WFLifeCycle>(new ItemID(RepositoryItemType.WFLifeCycle, info.LifeCycleID), cancellation);
                    if (lifeCycle != null)
                    {
                        lifeCycle.SetShapeStyleID(info.ShapeID, info.StyleID);
                    }
                }
                #endregion

                // Server-side data that changed as a side effect of the save is reloaded, and
                // listeners are told through OnRefreshedAsync with the resulting modification
                // details.
                if (saveResults.RefreshClientItemDatas.Any())
                {
                    RefreshModificationResult refreshResults = await this.RefreshDataObjectsAsync(saveResults.RefreshClientItemDatas, cancellation);
                    await this.OnRefreshedAsync(refreshResults);
                }

                if (saveResults.TasksToRefreshConfiguration != null)
                {
                    foreach (var pair in saveResults.TasksToRefreshConfiguration)
                    {
                        RepositoryItem item = await this.TryGetRepositoryItemAsync<RepositoryItem>(pair.Key, cancellation);
                        if (item != null)
                        {
                            // Only items that implement IActionOrRule can take the server's
                            // replacement task configuration; other item types in the map are
                            // ignored.
                            if (item is IActionOrRule actionOrRule)
                            {
                                await actionOrRule.ReplaceTaskConfigurationAsync(pair.Value, cancellation);
                            }
                        }
                    }
                }

                if (saveResults.LastModifiedItemInfo.Any())
                {
                    // An empty result leaves any earlier pending info in place; OnPostSaveAsync
                    // applies and clears it.
                    _lastModifiedItemInfo = saveResults.LastModifiedItemInfo;
                }
            }
            catch (Exception ex)
            {
                ConfigurationLog.Write("Failed to process save repository app server response");
                ConfigurationLog.Write(ex);
            }
            // Reached on success and also after a logged processing failure, since the server had
            // already accepted the save at that point.
            results.Result = true;
            return results;
        }

        /// <summary>
        /// Applies the last-modified info stored by SaveCoreAsync once and then nulls it, so later
        /// calls without a new save do nothing.
        /// </summary>
        protected override async Task OnPostSaveAsync()
        {
            if(_lastModifiedItemInfo != null)
            {
                await UpdateItemsLastModifiedInfoAsync(_lastModifiedItemInfo);
                _lastModifiedItemInfo = null;
            }
        }

        /// <summary>
        /// Handles four lockable types; every other type throws ArgumentException. For each type, a
        /// LockStatus records whether the lock was acquired and, when it is held elsewhere, by whom
        /// and since when. Only life cycles pass checkPassword and password to the server; the
        /// other types ignore both.
        /// </summary>
        protected override bool TryLockImpl(ILockable lockableItem, bool checkPassword, string password, out LockStatus status)
        {
            switch (lockableItem.ID.Type)
            {
                case RepositoryItemType.WFLifeCycle:
                    {
                        status = new LockStatus(lockableItem);
                        status.LockAcquired = _serverMethods.Workflow.TryLockLifeCycle(((WFLifeCycle)lockableItem).DatabaseID, checkPassword, password, out var lockedByUser, out var lockedTime);
                        status.LockedByUser = lockedByUser;
                        status.LockedTime = lockedTime;
                        return status.LockAcquired;
                    }
                case RepositoryItemType.Notification:
                    {
                        status = new LockStatus(lockableItem);
                        status.LockAcquired = _serverMethods.Notifications.TryLockNotification(((Notification)lockableItem).DatabaseID, out var lockedByUser, out var lockedTime);
                        status.LockedByUser = lockedByUser;
                        status.LockedTime = lockedTime;
                        return status.LockAcquired;
                    }
                case RepositoryItemType.ScanProcess:
                    {
                        status = new LockStatus(lockableItem);
                        status.LockAcquired = _serverMethods.ScanProcess.TryLockScanProcess(((ScanProcess)lockableItem).DatabaseID, out var lockedByUser, out var lockedTime);
                        status.LockedByUser = lockedByUser;
                        status.LockedTime = lockedTime;
                        return status.LockAcquired;
                    }
                case RepositoryItemType.WVMobileApp:
                    {
                        status = new LockStatus(lockableItem);
                        status.LockAcquired = _serverMethods.WorkView.TryLockMobileApp(((WVMobileApp)lockableItem).DatabaseID, out var lockedByUser, out var lockedTime);
                        status.LockedByUser = lockedByUser;
                        status.LockedTime = lockedTime;
                        return status.LockAcquired;
                    }
            }
            throw new ArgumentException("Unknown type to lock : " + Convert.ToString(lockableItem.ID.Type));
        }

        /// <summary>
        /// Mirrors TryLockImpl's four types and throws ArgumentException for any other type, so the
        /// two switches must stay in step when a lockable type is added.
        /// </summary>
        protected override void UnlockImpl(ILockable lockableItem)
        {
            switch (lockableItem.ID.Type)
            {
                case RepositoryItemType.WFLifeCycle:
                    UnlockLifeCycleImpl((WFLifeCycle)lockableItem);
                    return;
                case RepositoryItemType.Notification:
                    UnlockNotificationImpl((Notification)lockableItem);
                    return;
                case RepositoryItemType.ScanProcess:
                    UnlockScanProcessImpl((ScanProcess)lockableItem);
                    return;
                case RepositoryItemType.WVMobileApp:
                    UnlockWVMobileAppImpl((WVMobileApp)lockableItem);
                    return;
            }
            throw new ArgumentException("Unknown type to unlock : " + Convert.ToString(lockableItem.ID.Type));
        }

        protected override Task<ElementList> GetServerLocksImplAsync()
        {
            return _serverMethods.GetServerLocksAsync();
        }

        protected override Task<ElementList> GetGeneratorBatchesImplAsync()
        {
            return _serverMethods.GetGeneratorBatchesAsync();
        }

        public Task<Dictionary<string, string>> PurgeWVClassHistoryAsync(ItemID applicationID, ItemID classID, DateTime purgeDate, CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
            // ItemID.All becomes -1 for the class ID, which is how a purge across every class of
            // the application is requested from the server.
            return _serverMethods.WorkView.PurgeWVClassHistoryAsync(
                applicationID.DatabaseID, 
                classID == ItemID.All ? -1 : classID.DatabaseID,
                purgeDate, 
                cancellation, 
                progress);
        }

        public Task<Dictionary<string, string>> DeleteClassObjectsAsync(long classID, CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
            return _serverMethods.WorkView.DeleteClassObjectsAsync(classID, cancellation, progress);
        }

        public Task<Dictionary<string, string>> PurgeWVInactiveOrDeletedObjectsAsync(bool includeInactiveObjects, bool includeDeletedObjects, DateTime purgeDate, CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
            return _serverMethods.WorkView.PurgeWVInactiveOrDeletedObjectsAsync(includeInactiveObjects, includeDeletedObjects, purgeDate, cancellation, progress);
        }

        /// <summary>
        /// Returns the server's success flag; errorMessage carries the server's explanation.
        /// </summary>
        public bool TryCreateWVIndexPath(string path, out string errorMessage)
        {
            return _serverMethods.WorkView.TryCreateWVIndexPath(path, out errorMessage);
        }

        protected override Task RemoveServerLocksImplAsync(ElementList lockElementList)
        {
            return _serverMethods.RemoveServerLocksAsync(lockElementList);
        }

        protected override Task<bool> RemoveServerGeneratorBatchesImplAsync(long batchID)
        {
            return _serverMethods.RemoveServerGeneratorBatchAsync(batchID);
        }

        public override Task<Dictionary<long, byte[]>> GetImagesAsync(IEnumerable<long> imageIDList)
        {
            return _serverMethods.GetImagesAsync(imageIDList);
        }

        /// <summary>
        /// The synchronous path kept next to GetImagesAsync; both return image bytes keyed by image
        /// ID.
        /// </summary>
        [Obsolete("This is deprecated and should not be used. It will be removed in future versions.")]
        public override Dictionary<long, byte[]> GetImages(long[] imageIDList)
        {
            return _serverMethods.GetImages(imageIDList);
        }

        #endregion

        #region Relationship Methods

        /// <summary>
        /// An unsaved life cycle has no database row, so it returns false without calling the
        /// server; the next two methods follow the same rule.
        /// </summary>
        public override bool IsUsedInWorkflow(WFLifeCycle lifeCycle)
        {
            bool result = false;
            if (lifeCycle.ID.IsSaved)
            {
                result = _serverMethods.Workflow.IsLifeCycleUsedInWorkflow(lifeCycle.DatabaseID);
            }
            return result;
        }

        public override bool LifeCycleHasItemsOwned(WFLifeCycle lifeCycle)
        {
            bool result = false;
            if (lifeCycle.ID.IsSaved)
            {
                result = _serverMethods.Workflow.LifeCycleHasItemsOwned(lifeCycle.DatabaseID);
            }
            return result;
        }

        public override bool IsUsedInWorkflow(WFQueue queue)
        {
            bool result = false;
            if (queue.ID.IsSaved)
            {
                result = _serverMethods.Workflow.IsQueueUsedInWorkflow(queue.DatabaseID);
            }
            return result;
        }

        /// <summary>
        /// Returns false with counts null when there are no members, the queue is unsaved, or the
        /// queue is not load balanced. The item type of the first member is used to resolve every
        /// returned ID, so all members must share one type. IDs that do not resolve locally are
        /// dropped; for example, a server reply {5:3, 9:1} where only 5 exists gives one pair and
        /// still returns true.
        /// </summary>
        internal override bool GetLbWorkCountAssignedToMembers(WFQueue queue, out List<KeyValuePair<RepositoryItem, long>> counts, params RepositoryItem[] members)
        {
            counts = null;
            if (members.Length == 0 || !queue.ID.IsSaved || !queue.IsLoadBalanced)
            {
                return false;
            }

            RepositoryItemType itemType = members.First().RepositoryItemType;
            Dictionary<long, long> dbIdCountCollection;
            _serverMethods.Workflow.GetLbWorkCountAssignedToMembers(queue.DatabaseID
                                                                    , queue.IsGeneric
                                                                    , (long)queue.QueueTypeFlag
                                                                    , members.Select(o => o.DatabaseID)
                                                                    , out dbIdCountCollection
            );

            if (dbIdCountCollection.Count > 0)
            {
                counts = new List<KeyValuePair<RepositoryItem, long>>();
                foreach (KeyValuePair<long, long> pair in dbIdCountCollection)
                {
                    RepositoryItem item;
                    if (TryGetRepositoryItem(new ItemID(itemType, pair.Key), out item))
                    {
                        counts.Add(new KeyValuePair<RepositoryItem, long>(item, pair.Value));
                    }
                }
            }

            return counts != null;
        }

        /// <summary>
        /// Only saved generic queues with at least one user are checked; otherwise it returns false
        /// and null. Returned IDs are resolved as User items. The result is true whenever the
        /// server returned any entry, even if none of those entries resolved locally.
        /// </summary>
        internal override bool DoUsersOwnItemsInQueue(WFQueue queue, out List<KeyValuePair<RepositoryItem, long>> counts, List<User> users)
        {
            counts = null;
            if (users.HasItems() == false || queue.ID.IsSaved == false || queue.IsGeneric == false)
            {
                return false;
            }
            else
            {
                Dictionary<long, long> dbIdCountCollection;
                _serverMethods.Workflow.DoUsersOwnItemsInQueue(queue.DatabaseID, queue.IsGeneric, users.Select(o => o.DatabaseID), out dbIdCountCollection);
                if (dbIdCountCollection.Count > 0)
                {
                    counts = new List<KeyValuePair<RepositoryItem, long>>();
                    foreach (var pair in dbIdCountCollection)
                    {
                        RepositoryItem item;
                        if (TryGetRepositoryItem(new ItemID(RepositoryItemType.User, pair.Key), out item))
                        {
                            counts.Add(new KeyValuePair<RepositoryItem, long>(item, pair.Value));
                        }
                    }
                }
            }
            return counts != null;
        }

        /// <summary>
        /// Same pattern as the queue version, but only for saved life cycles with IsUnity set.
        /// </summary>
        internal override bool DoUsersOwnItemsInLifeCycle(WFLifeCycle lifeCycle, out List<KeyValuePair<RepositoryItem, long>> counts, List<User> users)
        {
            counts = null;
            if (users.HasItems() == false
                || lifeCycle.ID.IsSaved == false
                || lifeCycle.IsUnity == false)
            {
                return false;
            }
            else
            {
                Dictionary<long, long> dbIdCountCollection;
                _serverMethods.Workflow.DoUsersOwnItemsInLifeCycle(
                    lifeCycle.DatabaseID,
                    lifeCycle.IsUnity,
                    users.Select(o => o.DatabaseID),
                    out dbIdCountCollection);

                if (dbIdCountCollection.Count > 0)
                {
                    counts = new List<KeyValuePair<RepositoryItem, long>>();
                    foreach (var pair in dbIdCountCollection)
                    {
                        RepositoryItem item;
                        if (TryGetRepositoryItem(new ItemID(RepositoryItemType.User, pair.Key), out item))
                        {
                            counts.Add(new KeyValuePair<RepositoryItem, long>(item, pair.Value));
                        }
                    }
                }
            }
            return counts != null;
        }

        /// <summary>
        /// Collects IDs from every relationship entry whose TYPE equals the enum name of destType
        /// and whose TAG equals tag, both compared ordinally and case-sensitively. A missing
        /// relationship element or list returns an empty list, and IDs from several matching
        /// entries are concatenated without removing duplicates.
        /// </summary>
        private List<long> GetIdsFromRelationship(RepositoryItemData data, RepositoryItemType destType, string tag = "")
        {
            var relationshipIds = new List<long>();

            Element relationship = data.GetRelationships(false);
            if (relationship == null)
            {
                return relationshipIds;
            }

            ElementList relationships = relationship["__RELATIONSHIPS__"] as ElementList;
            if (relationships == null)
            {
                return relationshipIds;
            }

            // Each ITEMS entry is cast to ElementList and each ID read with Convert.ToInt64, so a
            // matching entry without that shape throws instead of being skipped.
            foreach (Element rel in (ServiceObjectList<Element>)relationships)
            {
                if (String.Equals(Convert.ToString(rel["TYPE"]), destType.ToString(), StringComparison.Ordinal) &&
                    String.Equals(Convert.ToString(rel["TAG"]), tag, StringComparison.Ordinal))
                {
                    foreach (Element item in (ServiceObjectList<Element>)((ElementList)rel["ITEMS"]))
                    {
                        var id = Convert.ToInt64(item["ID"]);
                        relationshipIds.Add(id);
                    }
                }
            }

            return relationshipIds;
        }

        #endregion

        #region Session Reconnected

        public event EventHandler SessionReconnected;

        /// <summary>
        /// Handlers are added through WeakEventManager on the WPF dispatcher thread, so the
        /// repository does not keep subscribers alive. Dispatcher.Invoke blocks until registration
        /// finishes. nameof keeps the event name given to the manager in step with the event.
        /// </summary>
        public void RegisterSessionReconnectedEventHandler(EventHandler<EventArgs> handler)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                WeakEventManager<ServerRepository, EventArgs>.AddHandler(this, nameof(SessionReconnected), handler);
            });
        }

        public void UnRegisterSessionReconnectedEventHandler(EventHandler<EventArgs> handler)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                WeakEventManager<ServerRepository, EventArgs>.RemoveHandler(this, nameof(SessionReconnected), handler);
            });
        }

        /// <summary>
        /// Async void, so callers cannot await it and its exceptions go to the synchronization
        /// context. It first drops local lock records for every life cycle the current user has
        /// checked out, then raises SessionReconnected.
        /// </summary>
        internal async void OnSessionReconnected()
        {
            IEnumerable<ItemID> itemIDs = (await GetAllItemsAsync<WFLifeCycle>(RepositoryItemType.WFLifeCycle, CancellationToken.None))
                                            .Where(lc => lc.IsCheckedOutByCurrentUser)
                                            .Select(lc => lc.ID);
            if (itemIDs.HasItems())
            {
                this.LockManager.DropLocks(itemIDs);
            }

            if (SessionReconnected != null)
            {
                SessionReconnected.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        //The ServerRepository doesn't know specifcally if something is licensed, this is forwarded to the
        //session used by the ServerRepository
        public override bool IsProductLicensed(ProductType productType)
        {
            // Requires _licensedProducts, which is filled by BuildProductsLicensedInformationAsync
            // during OpenImplAsync.
            return _licensedProducts.Contains((long) productType);
        }

        public override bool IsSessionLicensedForProduct(ISession session, ProductType productType)
        {
            // Always throws; licensing for this repository is answered by IsProductLicensed
            // instead.
            throw new NotImplementedException("The IsSessionLicensedForProduct method should not be called for a ServerRepository");
        }

        #region Package Reader
        /// <summary>
        /// Parses a Package XML document into one RepositoryItemDataList per RepositoryItemType,
        /// keyed by the element name of each child of Package.
        /// </summary>
        private class XmlPackageReader
        {
            public const string XML_PACKAGE = "Package";

            /// <summary>
            /// Child elements that repeat the same type add to the same list instead of replacing
            /// it.
            /// </summary>
            private readonly Dictionary<RepositoryItemType, RepositoryItemDataList> _itemType2ItemDataList = new Dictionary<RepositoryItemType, RepositoryItemDataList>();

            public XmlPackageReader()
            {
            }

            public IEnumerable<RepositoryItemType> ItemTypes => this._itemType2ItemDataList.Keys;

            public IDictionary<RepositoryItemType, RepositoryItemDataList> GetRepositoryItemDatas()
            {
                return this._itemType2ItemDataList;
            }

            /// <summary>
            /// CloseInput is false, so the caller's stream stays open after the reader is disposed.
            /// Comments, processing instructions and whitespace are skipped so the parsing loop
            /// sees only elements.
            /// </summary>
            public void Read(Stream stream)
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.IgnoreWhitespace = true;
                settings.CloseInput = false;
                settings.CheckCharacters = false;

                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    this.Read(reader);
                }
            }

            /// <summary>
            /// Accepts a fresh reader or one already positioned; it skips to the first node and
            /// past any XML declaration, then requires the current element to be Package or throws.
            /// After the loop it reads past the Package end.
            /// </summary>
            public void Read(XmlReader xmlReader)
            {
                if (xmlReader.NodeType == XmlNodeType.None)
                {
                    xmlReader.Read();
                }

                while (xmlReader.NodeType == XmlNodeType.XmlDeclaration)
                {
                    xmlReader.Read();
                }

                if (!String.Equals(xmlReader.Name, ServerRepository.XmlPackageReader.XML_PACKAGE, StringComparison.Ordinal))
                {
                    throw new Exception("Unexpected xml element " + xmlReader.Name);
                }

                if (!XmlReaderUtils.IsEndElement(xmlReader, ServerRepository.XmlPackageReader.XML_PACKAGE))
                {
                    xmlReader.Read();

                    while (!XmlReaderUtils.IsEndElement(xmlReader, ServerRepository.XmlPackageReader.XML_PACKAGE))
                    {
                        string itemName = xmlReader.Name;

                        RepositoryItemType itemType;
                        // Enum.TryParse is case-sensitive here, so an element name that differs
                        // from a RepositoryItemType name only in case is skipped as unknown.
                        if (Enum.TryParse<RepositoryItemType>(itemName, out itemType))
                        {
                            RepositoryItemDataList itemDatas;
                            if (!this._itemType2ItemDataList.TryGetValue(itemType, out itemDatas))
                            {
                                itemDatas = new RepositoryItemDataList(itemType);
                                this._itemType2ItemDataList.Add(itemType, itemDatas);
                            }

                            if (!XmlReaderUtils.IsEndElement(xmlReader, itemName))
                            {
                                xmlReader.Read();

                                // Each RepositoryItemData built from the reader has to advance it
                                // past its own element; otherwise this loop would never reach the
                                // type's end element.
                                while (!XmlReaderUtils.IsEndElement(xmlReader, itemName))
                                {
                                    RepositoryItemData item = new RepositoryItemData(xmlReader);
                                    itemDatas.AddItem(item);
                                }
                            }

                            // Moves past the end of the type element so the outer loop continues
                            // at the next sibling.
                            xmlReader.Read();
                        }
                        else
                        {
                            // Skip steps over the whole unknown element, including its children,
                            // so their contents are never read as item types.
                            xmlReader.Skip();
                        }
                    }
                }
                xmlReader.Read();
            }
        }
        #endregion
    }

}
