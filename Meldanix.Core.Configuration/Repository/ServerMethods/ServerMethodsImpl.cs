/*
 * Logs a repository client in through AppServices, keeps the resulting session, and serves that
 * client's requests against it: start-up data, repository contents and saves, locks, images, item
 * documentation and item generator runs. ConnectAsync fills _sessionID and _session, which most
 * other members read, so on an instance built with the parameterless constructor it has to run
 * first. The Session constructor adopts an existing session instead and leaves _sessionID unset.
 * Most operations come in pairs: the Async form passes the synchronous body to RunAsync with a
 * cancellation token and the method name. Feature-specific method groups are built by reflection
 * on first access and cached per type, and several calls check the client's major.minor version,
 * licenses or permissions before doing any work.
 */
using System;
using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Configuration;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core.Audit;
using Meldanix.Core.Configuration.ItemGenerators;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Scheduler.Meta;
using Meldanix.Core.Security;
using Meldanix.Core.Workview;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Integrations;
using Meldanix.Integrations.MessageBroker;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public.Generic;
using FenteLor;
using Meldanix.Services;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Notifications;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.Logging;
using Version = System.Version;
using WorkflowIDType = Meldanix.Workflow.IDType;
using ClientUtility = Meldanix.Common.Utility.ClientUtility;
using CryptoFactory = Meldanix.Core.Security.CryptoFactory;
using LicenseManager = Meldanix.Core.License.LicenseManager;
using Factory = Meldanix.Core.PlatterManagement.Factory;
using IPermissionService = Meldanix.Workflow.Services.IPermissionService;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
    /// <summary>
    /// Holds one client connection. The sub-method objects built by GetServerMethodsImpl receive
    /// whatever _session holds when they are first requested. Requesting them before ConnectAsync
    /// has set the session therefore gives them a different session than later calls use.
    /// </summary>
    public class ServerMethodsImpl : ServerMethodsBase, IServerMethods
    {
        public const Int64 Level2SuperUserID = 99;

        /// <summary>
        /// Assigned only inside ConnectAsync from the id that AppServices.Connect returns. It stays
        /// null for an instance made from an existing Session, and Disconnect and
        /// GetServiceClientAndSessionId pass on whatever value it holds.
        /// </summary>
        private String _sessionID;

        /// <summary>
        /// The session that the data, permission and license calls below run against. It comes from
        /// the constructor or from the AppServices lookup after connecting.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Held apart from the session so that ConnectAsync can record it before any session
        /// exists. The Session constructor copies it from that session.
        /// </summary>
        private String _dataSourceName;

        /// <summary>
        /// Serializes the creation of cached sub-method objects in GetServerMethodsImpl.
        /// </summary>
        private Object _lock = new Object();

        /// <summary>
        /// Maps each concrete sub-method type to its single instance for this connection. Entries
        /// are added only under _lock after a second lookup, so each type is added at most once.
        /// </summary>
        private Dictionary<Type, Object> _type2ServiceMethodsImpl = new Dictionary<Type, Object>();

        /// <summary>
        /// Leaves the session, session id and data source unset until ConnectAsync runs.
        /// </summary>
        public ServerMethodsImpl()
        {
        }

        /// <summary>
        /// Adopts an already established session and copies its data source name. No session id is
        /// recorded.
        /// </summary>
        public ServerMethodsImpl(Session session)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        public String SessionID
        {
            get
            {
                return _sessionID;
            }
        }

        /// <summary>
        /// No URL is produced. GetServiceClientAndSessionId hands out a LocalServiceClient rather
        /// than a client built from an address.
        /// </summary>
        public String AppServerURL
        {
            get
            {
                return string.Empty;
            }
        }

        public String DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
        }

        /// <summary>
        /// This property and the five below return the same cached object on every call for this
        /// instance, created on first use by GetServerMethodsImpl.
        /// </summary>
        public IWorkflowServerMethods Workflow
        {
            get
            {
                return GetServerMethodsImpl<WorkflowServerMethodsImpl>();
            }
        }

        public IWorkflowTaskServerMethods WorkflowTask
        {
            get
            {
                return GetServerMethodsImpl<WorkflowTaskServerMethodsImpl>();
            }
        }

        public IWorkViewServerMethods WorkView
        {
            get
            {
                return GetServerMethodsImpl<WorkViewServerMethodsImpl>();
            }
        }

        public IEISServerMethods EIS
        {
            get
            {
                return GetServerMethodsImpl<EISServerMethodsImpl>();
            }
        }

        public INotificationsServerMethods Notifications
        {
            get
            {
                return GetServerMethodsImpl<NotificationsServerMethodsImpl>();
            }
        }

        public IScanProcessServerMethods ScanProcess
        {
            get
            {
                return GetServerMethodsImpl<ScanProcessServerMethodsImpl>();
            }
        }

        /// <summary>
        /// Builds AuthenticationProperties from the connect parameters according to the
        /// authentication type, logs in through AppServices, then looks the new session up by its
        /// id and stores it. If no session is found for the id just returned, the task fails with
        /// InvalidOperationException.
        /// </summary>
        public Task ConnectAsync(ConnectParameters connectParam, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            return RunAsync(() =>
                {
                    // Recorded before login, because _session does not exist yet and later calls
                    // read the data source from this field.
                    _dataSourceName = connectParam.DataSourceName;
                    AuthenticationProperties authenticationProperties = new AuthenticationProperties();
                    authenticationProperties.Datasource = connectParam.DataSourceName;

                    IPrincipal originalPrincipal = null;

                    // Both single sign-on variants first send the supplied user name as both
                    // Username and ForeignUserName, along with the supplied domain. The
                    // credentials variant adds the password. Plain single sign-on instead takes
                    // the name from the current Windows identity, and only when that name splits
                    // into a domain and a user.
                    if ((connectParam.AuthenticationType == RepositoryAuthenticationType.SingleSignOn) ||
                        (connectParam.AuthenticationType == RepositoryAuthenticationType.SingleSignOnFromCredentials))
                    {
                        // Used for running desktop client on browser machine
                        authenticationProperties.AuthenticationMethod = AuthenticationMethod.SingleSignOn;
                        authenticationProperties.Username = connectParam.UserName;
                        authenticationProperties.ForeignUserName = connectParam.UserName;
                        authenticationProperties.Domain = connectParam.Domain;

                        if (connectParam.AuthenticationType == RepositoryAuthenticationType.SingleSignOnFromCredentials)
                            authenticationProperties.Password = connectParam.Password;
                        else
                        {
                            // The thread principal is switched to the current Windows identity
                            // during login. The saved principal is restored after the session
                            // lookup succeeds.
                            originalPrincipal = Thread.CurrentPrincipal;
                            // Get the user currently logged into Windows
                            WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                            Thread.CurrentPrincipal = new WindowsPrincipal(windowsIdentity);

                            var userNameAndDomain = GetUserNameAndDomain(windowsIdentity.Name);
                            var userName = userNameAndDomain.Item1;
                            var domain = userNameAndDomain.Item2;
                            if (StringUtils.IsNotNullOrEmpty(userName))
                            {
                                authenticationProperties.Username = userName;
                                authenticationProperties.ForeignUserName = userName;
                                authenticationProperties.Domain = domain;
                                TraceLogWriter.Write($"Attempting to log in using local mode as {userName} from {domain}");
                            }
                        }
                    }
                    else if (connectParam.AuthenticationType == RepositoryAuthenticationType.ExternalAccessToken)
                    {
                        // Token logins send the identity provider token and set the matching
                        // method; no user name or password is filled in on this path.
                        authenticationProperties.OAuth2AccessToken = connectParam.IdPToken;
                        authenticationProperties.AuthenticationMethod = AuthenticationMethod.ExternalAccessToken;
                    }
                    else if (connectParam.AuthenticationType == RepositoryAuthenticationType.UserCode)
                    {
                        // UserCode logins put the user code into the Username field together with
                        // the password.
                        authenticationProperties.Username = connectParam.UserCode;
                        authenticationProperties.Password = connectParam.Password;
                    }
                    else
                    {
                        // Any other authentication type sends the plain user name and password.
                        authenticationProperties.Username = connectParam.UserName;
                        authenticationProperties.Password = connectParam.Password;
                    }

                    // InstitutionID is sent only when the caller supplied one; otherwise the
                    // property keeps its default.
                    if (connectParam.InstitutionID.HasValue)
                        authenticationProperties.InstitutionID = connectParam.InstitutionID.Value;

                    // Machine name, MAC addresses, machine id and terminal session id are placed
                    // in SignedProperties, alongside the product classification and license flag
                    // set below.
                    authenticationProperties.SignedProperties.ClientComputerName = Environment.MachineName;
                    authenticationProperties.SignedProperties.ClientMACAddress = ClientUtility.GetMacAddresses();
                    authenticationProperties.SignedProperties.ClientMachineID = ClientUtility.GetOBMachineID();
                    authenticationProperties.SignedProperties.TerminalSessionID = ClientUtility.GetTerminalSessionID();

                    // Marks the login as a repository client requesting all product
                    // classifications, with ConsumeLicense switched off for this connection.
                    authenticationProperties.ClientType = LoginClientType.Repository;
                    authenticationProperties.SignedProperties.ProductClassificationType = AuthenticationProperties.ProductClassificationType.All;
                    authenticationProperties.SignedProperties.ConsumeLicense = false;

                    AppServices appServices = new AppServices();
                    // Connect yields only the session id; the session object is fetched separately
                    // by that id on the next line.
                    _sessionID = appServices.Connect(authenticationProperties);

                    if (!appServices.TryGetSession(_sessionID, out _session))
                        throw new InvalidOperationException("Couldn't find the session we just connected.");

                    // originalPrincipal is non-null only on the plain single sign-on path, so the
                    // restore happens only there.
                    if (originalPrincipal != null)
                    {
                        // switch back to the original principal, in case somebody currently logged into Windows but not OB is debugging
                        Thread.CurrentPrincipal = originalPrincipal;
                    }

                    // RunAsync needs a value from the body. The true is discarded, and callers see
                    // only completion or the exception.
                    return true;
                },
                cancellation, $"{nameof(ConnectAsync)}");
        }

        private (string, string) GetUserNameAndDomain(string userNameAndDomain)
        {
            if (StringUtils.IsNotNullOrEmpty(userNameAndDomain))
            {
                string[] userNameDomainTuple = userNameAndDomain.Split('\\');
                if (2 == userNameDomainTuple.Length)
                {
                    string userName = userNameDomainTuple[1];
                    string domain = userNameDomainTuple[0];

                    return (userName, domain);
                }
            }

            return (string.Empty, string.Empty);
        }

        /// <summary>
        /// Ends the server session by its id through a new AppServices instance. The cached session
        /// and sub-method objects are not cleared.
        /// </summary>
        public void Disconnect()
        {
            new AppServices().Disconnect(_sessionID);
        }

        public Task<PreInitialConnectData> OnPreInitialConnectAsync(System.Version clientVersion)
        {
            return RunAsync(() => OnPreInitialConnect(clientVersion),
                CancellationToken.None, $"{nameof(OnPreInitialConnectAsync)}");
        }

        /// <summary>
        /// Runs before the main initial connect. It throws UnsupportedVersionException when the
        /// client's major.minor differs from the server's. It then reports whether workflow scope
        /// data needs migrating, but only when workflow is both licensed and enabled for this user;
        /// otherwise the flag keeps its default.
        /// </summary>
        public PreInitialConnectData OnPreInitialConnect(System.Version clientVersion)
        {
            var preInitialConnect = new PreInitialConnectData();
            CheckClientVersion(clientVersion, true);
            // The API object is created regardless, but the migration query runs only inside the
            // license and permission check.
            var workflowApi = ApiFactory.CreateApi(_session);
            if (IsWorkflowLicensedAndEnabled())
            {
                preInitialConnect.Workflow.ScopeMigrationRequired = workflowApi.Migrations.Scope.RequiresMigration();
            }

            return preInitialConnect;
        }

        public Task<OnInitialConnectResult> OnInitialConnectAsync(System.Version clientVersion)
        {
            return RunAsync(() => OnInitialConnect(clientVersion),
                CancellationToken.None, $"{nameof(OnInitialConnectAsync)}");
        }

        /// <summary>
        /// Collects what the client needs at start-up into one result: user identity and roles,
        /// license flags, database facts, WorkView defaults and settings, granted privileges and
        /// rights, and workflow globals. When WorkView is licensed and enabled, it also writes any
        /// missing WorkView system properties to the database, so the call changes data as well as
        /// reading it.
        /// </summary>
        public OnInitialConnectResult OnInitialConnect(System.Version clientVersion)
        {
            OnInitialConnectResult result = new OnInitialConnectResult();

            // Workflow tracing for this session is set to Critical before the version check, so it
            // is already on even when the check throws.
            EnableWorkflowTrace(_session, true);

            // Check to make sure that the version numbers match
            CheckClientVersion(clientVersion, true);

            // Check if user is part of the workflow administration role
            bool isWorkflowAdministrator = WorkflowUtils.IsWorkflowAdministratorUser(_session, _session.User);
            result.IsWorkflowAdministrator = isWorkflowAdministrator;

            bool isAppServerAdministrator = WorkflowUtils.IsAppServerAdministratorUser(_session, _session.User);
            result.IsAppServerAdministrator = isAppServerAdministrator;

            // Return the current user's ID & name
            result.UserID = _session.User.ID;
            result.UserName = _session.User.Name;
            result.UserDisplayName = _session.User.DisplayName;
            result.IsUserInstitutionalSuperUser = _session.User.Settings.InstitutionalSuperUser;
            // Apps access is granted to managers and administrators outright, and to other users
            // only through the specific configuration right.
            result.OnBaseAppsEnabled = _session.User.IsManagerOrAdministrator ||
                                       _session.HasPermission(ConfigurationRight.AllowAccessToOnBaseApps);
            // Get Workflow license
            result.WorkflowLicensed = WorkflowServerUtils.IsWorkflowLicensed(_dataSourceName);
            result.MaximumAllowedLifeCycles = WorkflowServerUtils.GetMaximumAllowedLifecycles(_dataSourceName);

            // Determine if document packets are licensed
            result.DocumentPacketsLicensed = WorkflowServerUtils.IsDocumentPacketsLicensed(_dataSourceName);

            result.DatabaseContainsCallWebServiceSOAPToolkitActions =
                WorkflowServerUtils.DatabaseContainsCallWebServiceSOAPToolkitActions(_session.DataSourceName);

            result.CanCreateWorkflowUnitySchedulerTasks = SchedulerTaskMetaController.IsTaskTypeAvailableToUser(SchedulerTaskType.Workflow, _session);

            // Get WorkView license
            bool workViewLicensed = LegacyWorkView.IsWorkViewLicensed(_dataSourceName);
            // Managers and administrators count as WorkView-enabled without the privilege check.
            // The license is held separately, and both must be true for the WorkView block below
            // to run.
            bool workViewEnabled = _session.User.IsManagerOrAdministrator ||
                                   User.AccessPermissions(_session, ClientPrivilege.AllowAccessToWorkView);

            result.WorkViewLicensed = workViewLicensed;
            result.WorkViewEnabled = workViewEnabled;

            // Determine if EIS Gateway is licensed
            bool isEISGatewayLicensed = WorkflowServerUtils.IsEISGatewayLicensed(_dataSourceName);
            result.IsEISGatewayLicensed = isEISGatewayLicensed;

            // Determine if EIS Message Broker is licensed
            bool isEISMessageBrokerLicensed = WorkflowServerUtils.IsEISMessageBrokerLicensed(_dataSourceName);
            result.IsEISMessageBrokerLicensed = isEISMessageBrokerLicensed;

            // Get EIS Message Broker settings from database (if it is licensed)
            if (isEISMessageBrokerLicensed)
            {
                // Broker settings are read only when the broker is licensed; otherwise
                // EISBrokerSettings stays unset.
                var settings = new DataAccess(_dataSourceName).GetSettings();

                Element messageBrokerProps = new Element("MessageBrokerProperties");   

                // The three check intervals are divided by 60 and the dequeue size by 1024*1024.
                // For example, 120 seconds is sent as 2, and 2,097,152 bytes as 2.
                messageBrokerProps["ArchiveCheck"] = settings.archivechecksecs / 60;
                messageBrokerProps["DeleteCheck"] = settings.deleteprocchecksecs / 60;
                messageBrokerProps["BrokerCheck"] = settings.brokerchecksecs / 60;
                messageBrokerProps["MaxDequeueMsgSize"] = settings.maxdequeuemsgsize / (1024 * 1024);
                // The message count and fault retention days are passed through unchanged.
                messageBrokerProps["MaxDequeueNumMsgs"] = settings.maxdequeuenummsgs;
                messageBrokerProps["DeleteFaultAfterNDays"] = settings.deletefaultsafterndays;

                result.EISBrokerSettings = messageBrokerProps;
            }

            // Determine if the connected database is marked a product (if TRUE), if the
            // database isn't marked as a product we shoudl consider it test or development
            // purposes, and we can adjust the behavior of the Studio UI to adjust to the
            // database type. (Studio - 10.2.2)
            result.IsProductionDatabase = SystemProperties.GetSystemProperties(_dataSourceName).SystemType == SystemType.Product;

            // Granted to managers and administrators, or to users holding the Repository
            // configuration right.
            result.HasSystemConfigRight = _session.User.IsManagerOrAdministrator ||
                                          User.AccessPermissions(_session, ConfigurationRight.Repository);
            // Unicode use, 64-bit number support and the database provider describe the connected
            // data source to the client.
            result.DatasourceIsUnicode = DataSourceManager.Get(_session.DataSourceName).UseUnicode;
            result.Is64BitDatabase = SystemProperties.GetSystemProperties(_session.DataSourceName).Use64BitNumbers;
            result.DatabaseProvider = OnBaseDatabase.GetDatabaseProvider(_dataSourceName);
            // Based on permissions alone, with no license check; see IsWorkflowEnabled.
            result.WorkflowEnabled = IsWorkflowEnabled();

            // save WV globals
            if (workViewLicensed && workViewEnabled)
            {
                // Each call adds a property with the given default only when it is absent.
                // Existing values are left alone, so running this on every initial connect does
                // not overwrite them.
                var systempropertyservice = ServiceProvider.GetRequiredService<ISystemPropertyService>();

                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "defaultTrackChanges", "true");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "defaultTrackMemoChanges", "true");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "defaultDocumentType", "0");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "StaticFolderSort", "0");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "ShowFilterCountsDefault", "0");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "AllowLegacyWorkViewImports", "0");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "expandRelatedAttrsInHistory", "false");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "mobileAppsPath", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "showViewAttributeLabelsByDefault", "true");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "defaultResponsiveAppsApi", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "defaultFilterMaxResults", "2000");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName,
                    "pcEnabled", "False");
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "pcAPIUrl", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "pcAPIUser", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "pcAPIPassword", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "pcDefaultViewId", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "pcWebOpenUrl", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "pcWebOpenUrlEx", string.Empty);
                systempropertyservice.CreateSystemPropertyIfNotPresentInTheDatabase(
                    _session.DataSourceName, "pcDefaultAutoNamePattern", string.Empty);

                var systemPropertyProvider = ServiceProvider.GetRequiredService<ISystemPropertyProvider>();
                // Reads through the no-cache method, so the list reflects the database after the
                // inserts above.
                ICoreObjectList<ISystemProperty> systemProperties = systemPropertyProvider.GetSystemPropertiesNoCache(_dataSourceName);

                Element wVSystemPaths = new Element("WVSystemPaths");

                // Each named property becomes an attribute of the element; a property that is not
                // found is sent as an empty string.
                foreach (var systemProperty in new List<string>()
                {
                    "styleSheetPath",
                    "resourcePath",
                    "resourceBackupPath"
                })
                {
                    var systemPropertyItem = systemProperties.Find(systemProperty);
                    wVSystemPaths[systemProperty] = systemPropertyItem != null ? systemPropertyItem.Value : string.Empty;
                }

                result.WVSystemPaths = wVSystemPaths;

                Element wVOptions = new Element("WVOptions");

                // Holds most of the defaults created above, but not AllowLegacyWorkViewImports;
                // the pc-prefixed API values go into their own element below.
                foreach (var systemProperty in new List<string>()
                {
                    "defaultTrackChanges",
                    "defaultTrackMemoChanges",
                    "defaultDocumentType",
                    "StaticFolderSort",
                    "ShowFilterCountsDefault",
                    "expandRelatedAttrsInHistory",
                    "mobileAppsPath",
                    "showViewAttributeLabelsByDefault",
                    "defaultResponsiveAppsApi",
                    "defaultFilterMaxResults",
                    "pcEnabled",
                })
                {
                    var systemPropertyItem = systemProperties.Find(systemProperty);
                    wVOptions[systemProperty] = systemPropertyItem != null ? systemPropertyItem.Value : string.Empty;
                }

                result.WVOptions = wVOptions;

                // pcAPIPassword is left out of this list and added separately after decryption.
                Element wVPerceptiveSettings = new Element("WVPerceptiveSettings");
                foreach (var systemProperty in new List<string>()
                {
                    "pcAPIUrl",
                    "pcAPIUser",
                    "pcDefaultViewId",
                    "pcWebOpenUrl",
                    "pcDefaultAutoNamePattern"
                })
                {
                    var systemPropertyItem = systemProperties.Find(systemProperty);
                    wVPerceptiveSettings[systemProperty] = systemPropertyItem != null ? systemPropertyItem.Value : string.Empty;
                }

                // api password
                var apiPassword = systemProperties.Find("pcAPIPassword");
                // Starts empty, so a missing or blank stored password is sent as an empty string.
                string decryptedPassword = string.Empty;
                if (apiPassword != null && StringUtils.IsNotNullOrEmpty(apiPassword.Value))
                {
                    // The stored value must be exactly two hyphen-separated parts: encrypted text
                    // first, entropy second. Any other count throws and fails the whole initial
                    // connect.
                    var passwordValues = apiPassword.Value.Split('-');
                    if (passwordValues.Length != 2)
                    {
                        throw new Exception("API password is not in an expected format.");
                    }

                    // The helper is bound to this data source and to the integration crypto
                    // context; the same context must have been used when the value was stored.
                    var helper = CryptoFactory.CryptoHelper.CreateCryptoHelper(
                        _session.DataSourceName,
                        CryptoContext.PerceptiveContentIntegration);
                    var cryptoProperties = new CryptoFactory.CryptoProperties
                    {
                        EncryptedValue = passwordValues[0],
                        AlgorithmID = 1,
                        Entropy = passwordValues[1]
                    };
                    // A decryption failure is swallowed, so the password is sent as an empty
                    // string and the connect carries on.
                    try
                    {
                        decryptedPassword = helper.Decrypt(cryptoProperties);
                    }
                    catch
                    {
                    }
                }

                wVPerceptiveSettings["pcAPIPassword"] = decryptedPassword;

                result.WVPerceptiveSettings = wVPerceptiveSettings;

                // Both URL globals sit inside the WorkView block. Each is fetched, or created when
                // missing, only for users holding the matching view/modify privilege.
                if (_session.HasPermission(ClientPrivilege.ViewModifyChangeEVMUrl))
                {
                    Element changeControlElement = new Element("ChangeControlGlobals");
                    ChangeControlDataAccess changeControlDa = new ChangeControlDataAccess(_session.DataSourceName);
                    changeControlElement["evmUrl"] =
                        changeControlDa.GetOrCreateEvmUrlSystemSetting();
                    result.ChangeControlGlobals = changeControlElement;
                }

                if (_session.HasPermission(ClientPrivilege.ViewModifyOnBaseConfigUrl))
                {
                    Element obConfigElement = new Element("OnBaseConfigurationGlobals");
                    var obConfigDa = new OnBaseConfigurationDataAccess(_session.DataSourceName);
                    obConfigElement["obConfigUrl"] =
                        obConfigDa.GetOrCreateConfigUrlSystemSetting();
                    result.OnBaseConfigurationGlobals = obConfigElement;
                }
            }

            // get client privileges
            List<ClientPrivilege> clientPrivs = new List<ClientPrivilege>();
            // Tests every ClientPrivilege value with the override-aware check and returns only the
            // granted ones.
            foreach (ClientPrivilege ClientPriv in Enum.GetValues(typeof(ClientPrivilege)))
            {
                if (User.AccessPermissionsWithOverrides(_session, ClientPriv))
                {
                    clientPrivs.Add(ClientPriv);
                }
            }

            result.ClientPrivileges = clientPrivs;

            // get configuration rights
            List<ConfigurationRight> configRights = new List<ConfigurationRight>();
            // Skips ConfigurationRight.None and tests the rest with the plain permission check,
            // not the override-aware one used for client privileges.
            foreach (ConfigurationRight ConfigPrivilege in Enum.GetValues(typeof(ConfigurationRight)))
            {
                if (ConfigPrivilege != ConfigurationRight.None)
                {
                    if (User.AccessPermissions(_session, ConfigPrivilege))
                    {
                        configRights.Add(ConfigPrivilege);
                    }
                }
            }

            result.ConfigurationRights = configRights;
            // The full server version is reported here, even though the version checks compare
            // only major and minor.
            result.AppServerVersion = OnBaseInformation.GetVersion();
            // Set by the same license call that fills WorkViewLicensed, so the two flags always
            // agree.
            result.IsWorkViewSchemaPresent = LegacyWorkView.IsWorkViewLicensed(_dataSourceName);

            // Workflow options are read once and reused for IsConfigRightsEnabled and for the
            // workflow globals below.
            WFRepositoryDataAccess dataAccess = new WFRepositoryDataAccess(_dataSourceName);
            var workflowOptions = dataAccess.GetWorkflowOptionsFromSystemTableEx();

            result.IsConfigRightsEnabled = workflowOptions.UseWFConfigRights;
            result.UseRealNames = SystemProperties.GetSystemProperties(_dataSourceName).UseRealName;

            SystemProperties sysProps = SystemProperties.GetSystemProperties(_dataSourceName);
            result.InstitutionLevel = Convert.ToInt64(sysProps.InstitutionLevel);

            Element workflowGlobals = new Element("Workflow");
            // Window titles are always sent. The four option flags are added only when workflow is
            // enabled for this user, so clients must tolerate their absence.
            workflowGlobals["Titles"] = WorkflowUtils.GetGlobalWindowTitles(_session);

            if (result.WorkflowEnabled)
            {
                workflowGlobals["UseWorkflowConfigRights"] = workflowOptions.UseWFConfigRights;
                workflowGlobals["InitWFOnImport"] = workflowOptions.AlwaysInitWFOnImport;
                workflowGlobals["InitWFOnReindex"] = workflowOptions.AlwaysInitWFOnReindex;
                workflowGlobals["SuppressAutofillInReindex"] = workflowOptions.SuppressAutofillInReindex;
            }
            result.WorkflowGlobals = workflowGlobals;

            return result;
        }

        /// <summary>
        /// True when the user holds the workflow configuration right or the classification-plan
        /// privilege, or is a manager or administrator. No license is checked.
        /// </summary>
        private bool IsWorkflowEnabled()
        {
            return _session.HasPermission(ConfigurationRight.AccessToWorkflowConfiguration)
                   || _session.HasPermission(ClientPrivilege.AccessToClassificationPlan)
                   || _session.User.IsManagerOrAdministrator;
        }

        /// <summary>
        /// The data source's workflow license is checked first; the permission checks run only when
        /// it is licensed.
        /// </summary>
        private bool IsWorkflowLicensedAndEnabled()
        {
            return WorkflowServerUtils.IsWorkflowLicensed(_dataSourceName) && IsWorkflowEnabled();
        }

        /// <summary>
        /// Serializes the requested item types through a new RepositoryHandler and indexes the
        /// returned lists by type. ToDictionary throws if two lists share a type.
        /// </summary>
        public Task<GetRepositoryContentsResults> GetRepositoryItemsAsync(HashSet<RepositoryItemType> itemTypeList,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            return RunAsync(() =>
                {
                    GetRepositoryContentsResults result = new GetRepositoryContentsResults();
                    var handler = new RepositoryHandler(_session);
                    IEnumerable<RepositoryItemDataList> repositoryData = handler.Serialize(itemTypeList, new SerializationContext(_dataSourceName), cancellation, progress);
                    result.RepositoryItemDatas = repositoryData.ToDictionary(o => o.Type);
                    return result;
                },
                cancellation, $"{nameof(GetRepositoryItemsAsync)}");
        }

        /// <summary>
        /// Serializes items related to the given ids. Item lists are indexed by type, while
        /// relationship data is passed through as returned.
        /// </summary>
        public Task<GetRelatedOnDemandItemsResults> GetRelatedOnDemandItemsAsync(IEnumerable<ItemID> relatedToItemList,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            return RunAsync(() =>
                {
                    GetRelatedOnDemandItemsResults result = new GetRelatedOnDemandItemsResults();
                    var handler = new RepositoryHandler(_session);
                    var repositoryDatas = handler.SerializeRelatedOnDemandItems(relatedToItemList,
                        new SerializationContext(_dataSourceName), cancellation, progress);
                    result.RepositoryItemDatas = repositoryDatas.RepositoryItemDatas.ToDictionary(o => o.Type);
                    result.RelationshipsItemDatas = repositoryDatas.RelationshipItemDatas;
                    return result;
                },
                cancellation, $"{nameof(GetRelatedOnDemandItemsAsync)}");
        }

        /// <summary>
        /// This method is executed by clients to make sure the server is up and running.
        ///
        /// Very simple - just need method to respond.
        /// </summary>
        public void PingAppServer()
        {
        }

        public Task ArchiveConfigurationReportAsync(FileTypes fileType, string fileExtension, Stream contents, string description)
        {
            return RunAsync(() =>
                {
                    ArchiveConfigurationReport(fileType, fileExtension, contents, description);
                    return true;
                },
                CancellationToken.None, $"{nameof(ArchiveConfigurationReportAsync)}");
        }

        /// <summary>
        /// Resolves the file type id for this data source and archives the stream as a
        /// configuration report. An unknown id throws InvalidOperationException before anything is
        /// archived.
        /// </summary>
        public void ArchiveConfigurationReport(FileTypes fileType, string fileExtension, Stream contents, string description)
        {
            FileType ft = FileType.FromID(_session.DataSourceName, fileType);
            if (ft == null)
            {
                throw new InvalidOperationException("Unknown file type ID: " + fileType);
            }
            WorkflowUtils.ArchiveStreamToSYSConfigurationReports(_session, fileExtension, ft, contents, description);
        }

        public Task ResetAppServerCacheAsync()
        {
            return RunAsync(() =>
                {
                    ResetAppServerCache();
                    return true;
                },
                CancellationToken.None, $"{nameof(ResetAppServerCacheAsync)}");
        }

        /// <summary>
        /// The flag is raised through WorkstationMonitor for this session and tagged with a
        /// localized resource string.
        /// </summary>
        public void ResetAppServerCache()
        {
            // Let any other Studio or client applications know to reload their caches
            WorkstationMonitor.SetResetCacheFlag(_session, Strings.GetString("STR_OS_SPLASHSCREEN_TITLE_LINE2"));
        }

        /// <summary>
        /// Returns the ids of products whose license is present for the data source. The query is
        /// lazy, so the license checks run when the caller enumerates the result rather than inside
        /// RunAsync.
        /// </summary>
        public Task<IEnumerable<long>> GetProductCodesAsync()
        {
            return RunAsync(() =>
                {
                    LicenseManager licenseMgr = LicenseManager.GetLicenseManager(_dataSourceName);
                    // get all of the product codes in the system
                    return Product.GetProducts(_dataSourceName).Where(product => licenseMgr.IsProductLicensePresent(product.ProductType)).Select(o => o.ID);
                },
                CancellationToken.None, $"{nameof(GetProductCodesAsync)}");
        }

        /// <summary>
        /// The version check runs before the task is created, so a mismatched client gets the
        /// exception from this call itself rather than from the returned task.
        /// </summary>
        public Task<SaveRepositoryResults> SaveRepositoryAsync(SaveCommandsInfo savedCommandsInfo, System.Version studioVersion,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // Check to make sure that the version numbers match
            CheckClientVersion(studioVersion, true);
            return RunAsync(() =>
                {
                    SaveRepositoryResults results = null;
                    try
                    {
                        var repositoryHandler = new RepositoryHandler(_session);
                        results = repositoryHandler.ExecuteCommands(savedCommandsInfo, studioVersion, cancellation, progress);
                    }
                    finally
                    {
                        // The commands object is disposed in finally whether execution succeeds,
                        // fails or is cancelled, so callers must not reuse it afterwards.
                        savedCommandsInfo.Dispose();
                    }
                    return results;
                }, cancellation, $"{nameof(SaveRepositoryAsync)}");
        }

        /// <summary>
        /// Turns each LockedObject into an element. RemoveServerLocksAsync reads these keys back by
        /// name, so renaming one here means renaming it there too. Columns that take a state
        /// argument receive the session given to CreateElementList, check-out time is sent as epoch
        /// time, and the lock type is sent by enum name.
        /// </summary>
        [ServiceParameterSerializer("GetLockedObjects", "objects")]
        static readonly ElementSerializer<LockedObject> lockSerializer = ElementSerializerFactory.BuildSerializer<LockedObject>()
            .AddValue("username", (e, state) => e.GetUserName(state as Session))
            .AddValue("userid", e => e.UserId)
            .AddValue("datelocked", e => e.CheckOutTime.ToEpochTime())
            .AddValue("objectname", (e, state) => GetLockDetail(e, state as Session))
            .AddValue("objecttype", (e, state) => e.GetLocalizedNameForLockType(state as Session))
            .AddValue("objectid", e => e.ItemId)
            .AddValue("objecttypeid", e => e.ItemTypeID)
            .AddValue("contenttype", e => e.ContentType)
            .AddValue("queueid", e => e.QueueID)
            .AddValue("revisionid", e => e.DocRevisionId)
            .AddValue("workstationid", e => e.WorkstationId)
            .AddValue("sessionid", e => e.SessionId)
            .AddValue("isdoccheckout", e => e.IsDocCheckout)
            .AddValue("producttype", e => e.ProductType)
            .AddValue("enumtype", e => e.Type.ToString())
            .AddValue("isworkflowlock", e => e.IsWorkflowLock)
            .CreateSerializer();

        /// <summary>
        /// Returns every lock that LockedObject.GetAllLocks yields for this session, in the element
        /// form produced by lockSerializer.
        /// </summary>
        public Task<ElementList> GetServerLocksAsync()
        {
            return RunAsync(() => lockSerializer.CreateElementList(LockedObject.GetAllLocks(_session), _session),
                CancellationToken.None, $"{nameof(GetServerLocksAsync)}");
        }

        /// <summary>
        /// Removes each lock described by an element shaped like those from GetServerLocksAsync,
        /// one entry at a time.
        /// </summary>
        public Task<bool> RemoveServerLocksAsync(ElementList lockElementList)
        {
            return RunAsync(() =>
            {
                foreach (Element entry in lockElementList)
                {
                    // Each value is converted from its key. enumtype holds a LockType name and is
                    // parsed back to its number. A missing or unconvertible value throws and ends
                    // the loop at that entry.
                    LockedObject.RemoveLock(_session,
                        Convert.ToBoolean(entry["isdoccheckout"]),
                        Convert.ToBoolean(entry["isworkflowlock"]),
                        Convert.ToInt64(entry["revisionid"]),
                        Convert.ToInt64(entry["sessionid"]),
                        Convert.ToInt64(entry["workstationid"]),
                        Convert.ToInt64(entry["producttype"]),
                        Convert.ToInt64(entry["objecttypeid"]),
                        Convert.ToInt64(entry["contenttype"]),
                        Convert.ToInt64(entry["queueid"]),
                        Convert.ToInt64(entry["objectid"]),
                        Convert.ToInt64(Enum.Parse(typeof(LockType), entry["enumtype"] as string)),
                        Convert.ToInt64(entry["userid"]));
                }
                return true;
            },
            CancellationToken.None, $"{nameof(RemoveServerLocksAsync)}");
        }

        public Task<Dictionary<Int64, Byte[]>> GetImagesAsync(IEnumerable<Int64> imageIDList)
        {
            return RunAsync(() => GetImages(imageIDList),
                    CancellationToken.None, $"{nameof(GetImagesAsync)}");
        }

        /// <summary>
        /// Returns one entry per requested id: the bytes of page one of the latest revision's
        /// default rendition for the two permitted document types, and null for a missing document,
        /// any other type or any failure. A repeated id overwrites its earlier entry.
        /// </summary>
        public Dictionary<Int64, Byte[]> GetImages(IEnumerable<Int64> imageIDList)
        {
            Dictionary<Int64, Byte[]> dictionary = new Dictionary<Int64, Byte[]>();
            foreach (Int64 imageID in imageIDList)
            {
                Byte[] bitmap = null;
                try
                {
                    Document doc = null;
                    // The query-security override lasts only for the lookup by id; it ends before
                    // the type check and the read.
                    using (_session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(_session, imageID);
                    }
                    if (doc == null)
                    {
                        bitmap = null;
                    }
                    // Check to see if it is an icon or image
                    // If not, do not allow and throw security exception
                    // - this handles downstream document option issues (e.g. clients can't view doc, get the bytes, and might then see the contents)
                    else if ((doc.DocumentType.ID == 8) ||
                        (doc.DocumentType.ID == 7))
                    {
                        // The ViewOriginal privilege override lasts only while the page stream is
                        // read.
                        IRetrieval retrieval = Factory.GetRetrieval(_session);
                        using (var override_ = _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewOriginal))
                        {
                            using (Stream original = retrieval.GetStream(doc.LatestRevision.Renditions.Default.Pages[0]))
                            {
                                using (BinaryReader reader = new BinaryReader(original))
                                {
                                    // The buffer is sized to the full stream length, and the bytes
                                    // read into it become this id's value.
                                    byte[] bytes = new Byte[reader.BaseStream.Length];
                                    reader.BaseStream.Read(bytes, 0, bytes.Length);
                                    bitmap = bytes;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For any other document type, a workflow security audit entry holding the
                        // id and message is saved and an error is logged. The value stays null and
                        // no exception reaches the caller.
                        bitmap = null;
                        string message = Strings.GetString("STR_RC_WF_ACCESSING_DOC_NOT_ICON_OR_BITMAP", imageID);
                        var sli = AuditEntry.NewEntry<LogSecurityItem.WorkflowSecurityLogItem>(_session);
                        sli.ExtraInfo = imageID;
                        sli.ViolationDescription = message;
                        sli.Save();

                        ErrorViewerWriter.Write(0,
                            "Workflow Services-Canvas",
                            "Client",
                            "GetBitmapIconImage",
                            message,
                            LogLevel.Error);
                    }
                }
                catch (Exception e)
                {
                    // A failure for one id is logged and that id maps to null, so the remaining
                    // ids are still processed.
                    ErrorViewerWriter.Write(e, null, LogLevel.Error);
                    bitmap = null;
                }
                // Every requested id gets an entry, even when its value is null.
                dictionary[imageID] = bitmap;
            }
            return dictionary;
        }

        /// <summary>
        /// Hands out a new in-process LocalServiceClient together with this instance's session id,
        /// which is set only by ConnectAsync.
        /// </summary>
        public void GetServiceClientAndSessionId(out Meldanix.Public.IServiceClient serviceClient, out string sessionID)
        {
            serviceClient = new Meldanix.Services.LocalServiceClient();

            sessionID = _sessionID;
        }

        /// <summary>
        /// Gets a list documentation strings for the specified repository items.
        /// </summary>
        /// <remarks>
        /// If the user doesn't have configuration permissions for any of the
        /// requested repository items, a
        /// NotEnoughPermissionException will be thrown.
        /// </remarks>
        /// <exception cref="NotEnoughPermissionException" />
        public IEnumerable<RepositoryItemDocumentation> GetItemDocumentation(IEnumerable<ItemID> idList)
        {
            // Groups ids by type. For example, ids 5 and 6 of one type and 9 of another give two
            // keys with lists [5, 6] and [9]. Keys are cast to the workflow id type for the
            // permission service and cast back to RepositoryItemType for the query.
            Dictionary<WorkflowIDType, List<long>> groupedIdList = idList
                .GroupBy(o => o.Type)
                .ToDictionary(o => (WorkflowIDType)o.Key, o => o.Select(o2 => o2.DatabaseID).ToList());

            IPermissionService permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            // The configure-permission check runs only when the service reports that one of the
            // grouped types needs it.
            if(permissionService.RequiresWorkflowPermissionsCheck(groupedIdList.Keys))
            {
                permissionService.VerifyCanConfigureItems(_session, groupedIdList);
            }

            // Capacity comes from the id count; this enumerates idList a second time.
            List<RepositoryItemDocumentation> result = new List<RepositoryItemDocumentation>(idList.Count());

            RepositoryDataAccess repositoryDataAccess = new RepositoryDataAccess(_session);
            foreach (var grouping in groupedIdList)
            {
                // One documentation query per item type; results are appended in dictionary order.
                result.AddRange(repositoryDataAccess.GetDocumentationForItems((RepositoryItemType)grouping.Key, grouping.Value));
            }

            return result;
        }

        public Task<IEnumerable<RepositoryItemDocumentation>> GetItemDocumentationAsync(IEnumerable<ItemID> idList)
        {
            return RunAsync(() => GetItemDocumentation(idList),
                CancellationToken.None, $"{nameof(GetItemDocumentationAsync)}");
        }

        /// <summary>
        /// Call within Unity methods to verify that the session has
        /// permissions and licenses necessary to use Studio.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestedGroups"></param>
        /// <param name="checkAll">
        /// By default will check that the user has permissions for ANY of the specified groups.
        /// When true, will check that user has permissions for ALL specified groups.
        /// </param>
        /// <exception cref="NotEnoughPermissionException" />
        public static void VerifyCanBeUsedInStudio(Session session, RepositoryItemTypeGroup requestedGroups, bool checkAll = false)
        {
            // Intersects the requested groups with those the session may use. For example,
            // requesting A|B when only A is allowed gives A, which passes the default any-check
            // but fails checkAll.
            RepositoryItemTypeGroup allowedGroups = GetHandlerGroupsToSerialize(session, requestedGroups);
            bool isAllowed = true;
            if (checkAll)
            {
                isAllowed = allowedGroups == requestedGroups;
            }
            else
            {
                isAllowed = allowedGroups != RepositoryItemTypeGroup.None;
            }
            if (!isAllowed)
            {
                // The user id and name are logged before NotEnoughPermissionException is thrown.
                string sessionInfoSting = $"User [{session.User.ID}] {session.User.Name}";

                ErrorViewerWriter.Write(0,
                            $"{sessionInfoSting} does not have the required permissions or licenses",
                            LogLevel.Error);
                throw new NotEnoughPermissionException();
            }
        }

        /// <summary>
        /// Logs the user and throws NotEnoughPermissionException when the session may use no
        /// repository item group at all.
        /// </summary>
        public static void VerifyAtLeastOneRepositoryTypeAllowed(Session session)
        {
            if (!AtLeastOneRepositoryTypeAllowed(session))
            {
                string sessionInfoSting = $"User [{session.User.ID}] {session.User.Name}";

                ErrorViewerWriter.Write(0,
                            $"{sessionInfoSting} does not have the required permissions or licenses",
                            LogLevel.Error);
                throw new NotEnoughPermissionException();
            }
        }

        /// <summary>
        /// True when the allowed group flags are not empty; no requested groups are involved.
        /// </summary>
        public static bool AtLeastOneRepositoryTypeAllowed(Session session)
        {
            var allowedGroups = RepositoryHandler.GetAllAllowedGroups(session);            
            return allowedGroups != RepositoryItemTypeGroup.None;
        }

        public Task<IEnumerable<DocumentIDAndNameData>> GetIconsInformationAsync(bool largeIcons, CancellationToken cancellation)
        {
            return RunAsync(() => GetIconsInformation(largeIcons, cancellation),
                cancellation, $"{nameof(GetIconsInformationAsync)}");
        }

        /// <summary>
        /// Returns the large or small icon list for this session, chosen by the flag.
        /// </summary>
        public IEnumerable<DocumentIDAndNameData> GetIconsInformation(bool largeIcons, CancellationToken cancellation)
        {
            if (largeIcons)
                return IconInfo.GetLargeImages(_session);
            else
                return IconInfo.GetSmallImages(_session);
        }

        public Task<IEnumerable<RepositoryRelationshipItemDataList>> GetRelationshipsAsync(
            IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList, CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress)
        {
            return RunAsync(() => GetRelationships(parent2RelKeyList, cancellation, progress),
                cancellation, $"{nameof(GetRelationshipsAsync)}");
        }

        /// <summary>
        /// Serializes relationships for each parent type and key pair through a new
        /// RepositoryHandler and a fresh serialization context.
        /// </summary>
        public IEnumerable<RepositoryRelationshipItemDataList> GetRelationships(
            IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList, CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress)
        {
            RepositoryHandler repositoryHandler = new RepositoryHandler(_session);
            var relationshipsData = repositoryHandler.SerializeRelationship(parent2RelKeyList,
                new SerializationContext(_dataSourceName), cancellation, progress);
            return relationshipsData;
        }

        /// <summary>
        /// Finds documents of one fixed document type whose file type is HTM or HTML and returns
        /// their ids and localized names.
        /// </summary>
        public IEnumerable<DocumentIDAndNameData> GetHTMLFormTemplates(CancellationToken cancellation)
        {
            var result = new List<DocumentIDAndNameData>();
            // Keyword and document-query security checks stay suspended while the query runs and
            // its results are read.
            using (_session.Security.OverrideKeywordSecurityChecks())
            {
                using (_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    // Create document query and set keyword records and types
                    DocumentQuery query = new DocumentQuery(_session);
                    query.AddDocumentType(66);
                    query.AddFileType(FileTypes.HTM);
                    query.AddFileType(FileTypes.HTML);

                    foreach (Document document in query.Execute())
                    {
                        DocumentIDAndNameData idNameSet = new DocumentIDAndNameData();
                        idNameSet.ID = document.ID;
                        idNameSet.Name = document.NameLocalized;
                        result.Add(idNameSet);
                    }
                }
            }
            return result;
        }

        public Task<IEnumerable<DocumentIDAndNameData>> GetHTMLFormTemplatesAsync(CancellationToken cancellation)
        {
            return RunAsync(() => GetHTMLFormTemplates(cancellation),
                cancellation, $"{nameof(GetHTMLFormTemplatesAsync)}");
        }

        private bool CheckClientVersion(System.Version clientVersion, bool throwExceptionOnError)
        {
            // Check to make sure that the version numbers match
            System.Version appServerVersion = OnBaseInformation.GetVersion();
            // Rebuilding each version from Major and Minor drops build and revision, so only those
            // two parts take part in the equality test.
            System.Version normalizedServerVersion = new System.Version(appServerVersion.Major, appServerVersion.Minor);
            System.Version normalizedClientVersion = new System.Version(clientVersion.Major, clientVersion.Minor);

            bool isSupportedClientVerion = normalizedServerVersion == normalizedClientVersion;
            if (throwExceptionOnError && !isSupportedClientVerion)
            {
                throw new UnsupportedVersionException(clientVersion, normalizedServerVersion.ToString());
            }

            return isSupportedClientVerion;
        }

        /// <summary>
        /// Raised by CheckClientVersion. Its message comes from a localized resource filled with
        /// the client version and the required version, and it carries a fixed error code string.
        /// </summary>
        [Serializable]
        public class UnsupportedVersionException : MeldanixException
        {
            [Obsolete]
            public UnsupportedVersionException()
            {
            }

            /// <summary>
            /// minimumVersion receives the server's major.minor string from CheckClientVersion.
            /// </summary>
            public UnsupportedVersionException(System.Version clientVersion, string minimumVersion)
                : base(GetMessage(clientVersion, minimumVersion), "UNSUPPORTED_MODELER_CLIENT_VERSION", 0)
            {
            }

            private static string GetMessage(System.Version clientVersion, string minimumVersion)
            {
                return Strings.GetString("STR_RC_WF_UNSUPPORTED_STUDIO_VERSION", clientVersion, minimumVersion);
            }
        }

        private RepositoryItemTypeGroup GetHandlerGroupsToSerialize(RepositoryItemTypeGroup requestedGroups)
        {
            return GetHandlerGroupsToSerialize(_session, requestedGroups);
        }

        /// <summary>
        /// Bitwise AND of the flag sets, so the result holds only groups that are both requested
        /// and allowed.
        /// </summary>
        private static RepositoryItemTypeGroup GetHandlerGroupsToSerialize(Session session, RepositoryItemTypeGroup requestedGroups)
        {
            return RepositoryHandler.GetAllAllowedGroups(session) & requestedGroups;
        }

        /// <summary>
        /// For workflow locks, the content type is cast to a work item type and the item's name is
        /// looked up, with empty text when it is not found. Other locks use the lock's own detail
        /// text.
        /// </summary>
        private static string GetLockDetail(LockedObject e, Session state)
        {
            if (e.IsWorkflowLock)
            {
                IWorkItem o = ServiceProvider.GetRequiredService<IWorkItemMetaService>().FindWorkItem(state, (WorkItemType)e.ContentType, e.ItemId, e.ItemTypeID);
                return o != null ? o.Name : string.Empty;
            }
            return e.GetDetail(state);
        }

        /// <summary>
        /// Returns the cached instance for the type, or builds one through its public (Session,
        /// IServerMethods) constructor. Any failure, a missing constructor included, is rethrown
        /// wrapped with the type's full name.
        /// </summary>
        private Tservermethods GetServerMethodsImpl<Tservermethods>() where Tservermethods : class
        {
            var serverMethodsType = typeof(Tservermethods);
            try
            {
                // A first lookup without the lock serves the common cached case. The second lookup
                // inside the lock keeps two threads from both constructing and adding the same
                // type.
                if (!_type2ServiceMethodsImpl.TryGetValue(serverMethodsType, out var impl))
                {
                    lock (_lock)
                    {
                        if (!_type2ServiceMethodsImpl.TryGetValue(serverMethodsType, out impl))
                        {
                            ConstructorInfo constructorInfo = serverMethodsType.GetConstructor(new Type[] { typeof(Session), typeof(IServerMethods) });
                            if (constructorInfo == null)
                            {
                                throw new Exception("Unable to find constructor");
                            }
                            // The new object receives the session held at this moment and this
                            // instance, through which it can reach the other method groups.
                            impl = constructorInfo.Invoke(new object[] { _session, this });
                            _type2ServiceMethodsImpl.Add(serverMethodsType, impl);
                        }
                    }
                }
                // The stored object was built from Tservermethods itself, so the cast yields it.
                return impl as Tservermethods;
            }
            catch (Exception e)
            {
                throw new Exception("Unable to create server methods implementation for " + serverMethodsType.FullName, e);
            }
        }

        /// <summary>
        /// Sets the session's workflow trace level to Critical when enabling, and to Off otherwise.
        /// </summary>
        public void EnableWorkflowTrace(Session session, bool enable)
        {
            var w = WorkflowTrace.GetWorkflowTrace(session);
            w.TraceLevel = enable ? WorkflowTraceLevel.Critical : WorkflowTraceLevel.Off;
        }

        /// <summary>
        /// Turns each generator batch into an element. The name and user columns are resolved with
        /// the session passed as state.
        /// </summary>
        [ServiceParameterSerializer("GetGeneratorBatches", "objects")]
        static readonly ElementSerializer<ItemGeneratorBatch> _batchSerialzer = ElementSerializerFactory.BuildSerializer<ItemGeneratorBatch>()
            .AddValue("batchid", e => e.BatchID)
            .AddValue("batchname", (e, state) => e.BatchName(state as Session))
            .AddValue("username", (e, state) => e.UserName(state as Session))
            .AddValue("createddatetime", e => e.BatchCreatedDateTime)
            .CreateSerializer();

        /// <summary>
        /// Lists every generator batch for the data source in the element form above.
        /// </summary>
        public Task<ElementList> GetGeneratorBatchesAsync()
        {
            return RunAsync(() =>
            {
                var allBatches = ItemGeneratorBatch.GetAllBatches(_session.DataSourceName);
                return _batchSerialzer.CreateElementList(allBatches, _session);
            },
                CancellationToken.None, $"{nameof(GetGeneratorBatchesAsync)}");
        }

        /// <summary>
        /// Loads the generator by id and throws if it doesn't exist. It then checks licenses and
        /// rights for the generator's item type, and only after that runs it with the caller's
        /// cancellation and progress.
        /// </summary>
        public Task<bool> ExecuteGeneratorAsync(long generatorID, CancellationToken cancellation, IProgress<ItemGeneratorExecuteProgressInfo> progress)
        {
            return RunAsync(() =>
            {
                var generator = ItemGenerator.FromID(_session.DataSourceName, generatorID);
                if (generator == null)
                {
                    throw new Exception($"Unknown item generator: {generatorID}");
                }
                VerifyCanConfigureGenerator(generator);
                return generator.ExecuteGenerator(_session, cancellation, progress);
            },
                cancellation, $"{nameof(ExecuteGeneratorAsync)}");
        }

        /// <summary>
        /// Loads the set by id and throws if it is unknown, then verifies every generator in it
        /// before any runs.
        /// </summary>
        public Task<bool> ExecuteGeneratorSetAsync(long generatorSetID, CancellationToken cancellation, IProgress<ItemGeneratorExecuteProgressInfo> progress)
        {
            return RunAsync(() =>
            {
                var generatorSet = ItemGeneratorSet.FromID(_session, generatorSetID);
                if (generatorSet == null)
                {
                    throw new Exception($"Unknown item generator set: {generatorSetID}");
                }
                // Checks each member in turn, so one failing generator stops the whole set before
                // execution starts.
                VerifyCanConfigureGeneratorSet(generatorSet);
                return generatorSet.ExecuteGeneratorSet(_session, cancellation, progress);
            },
                cancellation, $"{nameof(ExecuteGeneratorSetAsync)}");
        }

        /// <summary>
        /// Purges the batch with this id; the conversion leaves the long value unchanged.
        /// </summary>
        public Task<bool> RemoveServerGeneratorBatchAsync(long batchID)
        {
            return RunAsync(() =>
            {
                ItemGeneratorBatch.PurgeBatch(_session, System.Convert.ToInt64(batchID));
                return true;
            },
                CancellationToken.None, $"{nameof(RemoveServerGeneratorBatchAsync)}");
        }

        /// <summary>
        /// Asks a new data access object whether any batch exists for the generator. This runs
        /// synchronously, without RunAsync.
        /// </summary>
        public bool BatchExistsForGenerator(long generatorID)
        {
            var da = new ItemGeneratorDataAccess(new RepositoryDataAccess(_session));
            return da.BatchExistsForGenerator(generatorID);
        }

        public bool BatchExistsForGeneratorSet(long generatorSetID)
        {
            var da = new ItemGeneratorDataAccess(new RepositoryDataAccess(_session));
            return da.BatchExistsForGeneratorSet(generatorSetID);
        }

        private void VerifyCanConfigureGeneratorSet(ItemGeneratorSet generatorSet)
        {
            var generators = generatorSet.GetAllItemGenerators(_session);
            foreach (var generator in generators)
            {
                VerifyCanConfigureGenerator(generator);
            }
        }

        /// <summary>
        /// Builds a list of (passed, label) checks for the generator's item type. Unity items need
        /// their forms license. WorkView items need the license plus manager or administrator
        /// status or the WorkView privilege. Workflow and any other type add no check, so they
        /// pass.
        /// </summary>
        private void VerifyCanConfigureGenerator(ItemGenerator generator)
        {
            SelectedItemType gt = generator.GetItemType();
            List<Tuple<bool, string>> checks = new List<Tuple<bool, string>>();
            switch (gt)
            {
                case SelectedItemType.Unity:
                    checks.Add(new Tuple<bool, string>(WorkflowServerUtils.IsUnityFormsLicensed(_session.DataSourceName), "unity forms"));
                    break;
                case SelectedItemType.Workview:
                    checks.Add(new Tuple<bool, string>(LegacyWorkView.IsWorkViewLicensed(_session.DataSourceName) && (_session.User.IsManagerOrAdministrator || User.AccessPermissions(_session, ClientPrivilege.AllowAccessToWorkView)), "workview"));
                    break;
                case SelectedItemType.Workflow:
                    // no license checks needed
                    break;
            }

            // Only failed checks are named, both in the logged message and in the
            // PermissionException text.
            if (checks.Select(i => i.Item1).Contains(false))
            {
                string sessionInfoSting = $"User [{_session.User.ID}] {_session.User.Name}";
                ErrorViewerWriter.Write(0,
                    string.Format($"{sessionInfoSting} does not have the required permissions to configure {string.Join(", and", checks.Where(i => !i.Item1).Select(i => i.Item2))}"),
                    LogLevel.Error);
                throw new PermissionException("User does not have the licenses or permissions to configure " + string.Join(", and", checks.Where(i => !i.Item1).Select(i => i.Item2)));
            }
        }

        /// <summary>
        /// URL-decodes the value and returns null when the result is null or empty. It then
        /// Base64-decodes it and parses the UTF-8 text as JSON into an AuthToken; invalid Base64
        /// throws FormatException.
        /// </summary>
        private static AuthToken DeserializeToken(string obidptok)
        {
            var decoded = HttpUtility.UrlDecode(obidptok);
            if (string.IsNullOrEmpty(decoded))
            {
                return null;
            }
            var decodedBase64 = Convert.FromBase64String(decoded);
            var token = Newtonsoft.Json.JsonConvert.DeserializeObject<AuthToken>(Encoding.UTF8.GetString(decodedBase64));
            return token;
        }
    }
}
