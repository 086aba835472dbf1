using System;
using System.Collections.Generic;
using System.Security.Claims;
using Meldanix.Authentication;
using Meldanix.Authentication.DataContracts;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Authentication;
using Meldanix.Logging;

namespace Meldanix.Core
{
   public class AuthenticationProperties : ICloneable
    {
        #region Constants

        /// <summary>
        /// The key for the foreign authn result in AdditionalProperties.
        /// </summary>
        private const string key_foreignAuthnResult = "idp:ForeignAuthnResult";

        #endregion Constants

        #region Nested Types

        /// <summary>
        /// Signed properties.
        /// </summary>
        public class SignedProps : ICloneable
        {
            #region Private Variables

            private bool consumeLicense = true;
            private bool queryMetering = true;
            private long registeredWorkstationProduct = -1;
            private WorkstationPlatformType workstationPlatformType = WorkstationPlatformType.Unknown;
            private bool querySecurity = true;
            private string clientMACAddress = string.Empty;
            private string clientComputerName = string.Empty;
            private string clientMachineID = string.Empty;
            private string clientIPAddress = string.Empty;
            private bool skipLicenseChecks;
            private bool deferLicense;
            private bool bypassTimeout;
            private ProductClassificationType productClassificationType;
            private bool requiresClientPrivilege;            
            private bool queryMeterAtDataSource;
            private bool serviceLogin;            
            private long terminalSessionID;
            private string clientSessionIdentifier = string.Empty;
            private long? userId;
            private long? preAuthenticatedWorkstationId;
            private long? preAuthenticatedSessionId;
            private long? preAuthProductType;

            private bool anyPropertiesSet;

            #endregion Private Variables

            #region Constructors

            /// <summary>
            /// The parent is needed so every setter can apply the owner's read-only check. Clone
            /// rebinds it to the copy.
            /// </summary>
            internal SignedProps(AuthenticationProperties props)
            {
                Parent = props;
            }

            #endregion Constructors

            #region Properties (public)

            /// <summary>
            /// The name of the computer that the authentication originates on.
            /// </summary>
            public string ClientComputerName
            {
                get { return clientComputerName; }
                set { Parent.verifyReadOnly(); clientComputerName = value; }
            }

            /// <summary>
            /// The MAC address of the computer that the authentication originates on.
            /// </summary>
            public string ClientMACAddress
            {
                get { return clientMACAddress; }
                set { Parent.verifyReadOnly(); clientMACAddress = value; }
            }

            /// <summary>
            /// The machine ID (from workstations back) for the workstation that the authentication originates on.
            /// </summary>
            public string ClientMachineID
            {
                get { return clientMachineID; }
                set { Parent.verifyReadOnly(); clientMachineID = value; }
            }

            /// <summary>
            /// The IP address of the computer that the authentication originates on.
            /// </summary>
            public string ClientIPAddress
            {
                get { return clientIPAddress; }
                set { Parent.verifyReadOnly(); clientIPAddress = value; }
            }

            /// <summary>
            /// The terminal session ID of the computer that the authentication originates on.
            /// This is zero if not terminal server (true machine).
            /// </summary>
            public long TerminalSessionID
            {
                get { return terminalSessionID; }
                set { Parent.verifyReadOnly(); terminalSessionID = value; }
            }

            /// <summary>
            /// The client session identifier. This is typically the session ID for .NET clients.
            /// </summary>
            public string ClientSessionIdentifier
            {
                get { return clientSessionIdentifier; }
                set { Parent.verifyReadOnly(); clientSessionIdentifier = value; }
            }

            /// <summary>
            /// The workstation platform type of the computer that the authentication originates on.
            /// If this is not explicitly set, then the type falls back to the value of the <see cref="P:Meldanix.Core.AuthenticationProperties.SignedProps.TerminalSessionID"/> property.
            /// This means that, in its current state, this property should NOT be used if you want an explicit value,
            /// and instead you should use the <see cref="P:Meldanix.Core.AuthenticationProperties.SignedProps.TerminalSessionID"/> property.
            /// </summary>
            public WorkstationPlatformType WorkstationPlatformType
            {
                get
                {
                    if (workstationPlatformType != WorkstationPlatformType.Unknown)
                        return workstationPlatformType;                    
                        
                    // Unknown is treated as unset. The type is then derived from the session ID: 0
                    // gives WindowsClient and any other value gives WindowsTerminalClient, so
                    // setting Unknown explicitly cannot force Unknown out of the getter.
                    return this.TerminalSessionID == 0 ? WorkstationPlatformType.WindowsClient : WorkstationPlatformType.WindowsTerminalClient;                    
                }
                set
                {
                    Parent.verifyReadOnly();
	                workstationPlatformType = value;
                }
            }

            /// <summary>
            /// Determines whether or not to query the security.
            /// </summary>
            public bool QuerySecurity
            {
                get { return querySecurity; }
                set { Parent.verifyReadOnly(); querySecurity = value; }
            }

            /// <summary>
            /// Whether or not the server or client should do the metering.
            /// </summary>
            public bool QueryMeterAtDataSource
            {
                get { return queryMeterAtDataSource; }
                set { Parent.verifyReadOnly(); queryMeterAtDataSource = value; }
            }

            /// <summary>
            /// The workstation ID that is being registered.
            /// This is only valid for SSType2000/SSType3000 servers and will otherwise be -1 (no workstation).
            /// </summary>
            public long RegisteredWorkstationProduct
            {
                get { return registeredWorkstationProduct; }
                set { Parent.verifyReadOnly(); registeredWorkstationProduct = value; }
            }

            /// <summary>
            /// Whether or not to skip the license checks.
            /// This defaults to false.
            /// </summary>
            public bool SkipLicenseChecks
            {
                get { return skipLicenseChecks; }
                set { Parent.verifyReadOnly(); skipLicenseChecks = value; }
            }

            /// <summary>
            /// Indicates whether or not to defer license use until the user tries to use a licensed feature.
            /// This defaults to false.
            /// </summary>
            public bool DeferLicense
            {
                get { return deferLicense; }
                set { Parent.verifyReadOnly(); deferLicense = value; }
            }

            /// <summary>
            /// Indicates whether or not to consume a license after the user is done using the licensed feature.
            /// Default value is true.
            /// </summary>
            public bool ConsumeLicense
            {
                get { return consumeLicense; }
                set { Parent.verifyReadOnly(); consumeLicense = value; }
            }

            /// <summary>
            /// Whether or not to bypass any idle timeouts on the workstation session.
            /// This defaults to false;
            /// </summary>
            public bool BypassTimeout
            {
                get { return bypassTimeout; }
                set { Parent.verifyReadOnly(); bypassTimeout = value; }
            }

            /// <summary>
            /// This property determines how the product will be classified.
            /// </summary>
            public ProductClassificationType ProductClassificationType
            {
                get { return productClassificationType; }
                set { Parent.verifyReadOnly(); productClassificationType = value; }
            }

            /// <summary>
            /// Whether or not to require the client to have a certain privilege.
            /// </summary>
            public bool RequiresClientPrivilege
            {
                get { return requiresClientPrivilege; }
                set { Parent.verifyReadOnly(); requiresClientPrivilege = value; }
            }

            /// <summary>
            /// Whether or not metering should be performed.
            /// This default to true.
            /// </summary>
            public bool QueryMetering
            {
                get { return queryMetering; }
                set { Parent.verifyReadOnly(); queryMetering = value; }
            }

            /// <summary>
            /// The pre authenticated user.
            /// </summary>
            public long? PreAuthenticatedUser
            {
                get { return userId; }
                set { Parent.verifyReadOnly(); userId = value; }
            }

            /// <summary>
            /// The pre authenticated workstation.
            /// </summary>
            public long? PreAuthenticatedWorkstation
            {
                get { return preAuthenticatedWorkstationId; }
                set { Parent.verifyReadOnly(); preAuthenticatedWorkstationId = value; }
            }
            /// <summary>
            /// The pre authenticated session db identifier
            /// </summary>
            public long? PreAuthenticatedSessionId
            {
                get { return preAuthenticatedSessionId; }
                set { Parent.verifyReadOnly(); preAuthenticatedSessionId = value; }
            }

            /// <summary>
            /// Pre authenticated session product type
            /// </summary>
            public long? PreAuthenticatedProductType
            {
                get { return preAuthProductType; }
                set { Parent.verifyReadOnly(); preAuthProductType = value; }
            }

            /// <summary>
            /// Determines if the login is coming from a service.
            /// </summary>
            public bool ServiceLogin
            {
                get { return serviceLogin; }
                set 
                {
                    Parent.verifyReadOnly();
                    serviceLogin = value; 
                    // Setting true forces the service licensing values below through the other
                    // setters, so each still honours the read-only check. Setting false restores
                    // none of them.
                    if( serviceLogin )
                    {
                        // Since we know we're coming from a service, we can force the licensing changes we want:
                        this.ConsumeLicense           = false;
                        this.SkipLicenseChecks        = true;
                        this.QueryMetering            = false;
                        this.BypassTimeout            = true;
                        this.QuerySecurity            = false;
                        // -1 means no workstation product is registered.
                        this.RegisteredWorkstationProduct = -1;
                    }
                }
            }

            /// <summary>
            /// Whether or not any properties have been set.
            /// If this is true, then the server will signal OnBase to update the session information.
            /// </summary>
            public bool AnyPropertiesSet
            {
                get { return anyPropertiesSet; }
                set { Parent.verifyReadOnly(); anyPropertiesSet = value; }
            }

            #endregion Properties (public)

            #region ICloneable Members

            /// <summary>
            /// Clones this instance.
            /// </summary>
            /// <returns></returns>
            public object Clone()
            {
                // Shallow copy still points at the original parent. The outer Clone resets Parent
                // after calling this.
                return MemberwiseClone();
            }

            #endregion ICloneable Members

            #region Properties (internal)

            /// <summary>
            /// Gets or sets the parent.
            /// </summary>
            /// <value>The parent.</value>
            internal AuthenticationProperties Parent { get; set; }

            #endregion Properties (internal)
        }

        /// <summary>
        /// Determines how you want the product to be licensed.
        /// NOTE: Only applies to SSType2000/SSType3000 not Convent/WebAdmin.
        /// </summary>
        public enum ProductClassificationType : long
        {
            /// <summary>
            /// Default State. Product will be classified by OS, UserType, and UserGroup configurations
            /// </summary>
            None = 0,

            /// <summary>
            /// There is some specific use of the product which is solely for queries containing no documents or indexing, and does not qualify as a generic API product
            /// </summary>            
            /// <remarks>
            /// This replaces the legacy <c>HypermediaToolkit</c> value.
            /// </remarks>
            QueryMeter = 1,

            /// <summary>
            /// Generic API product
            /// </summary>
            EnterpriseCoreAPI,

            /// <summary>
            /// Solely used for medical records signing
            /// </summary>
            /// <remarks>
            /// This replaces the legacy <c>ElectronicMediaManagement</c> value.
            /// </remarks>
            MedicalRecordsSigning,

            /// <summary>
            /// Partner Integration: Fiserv Aperio
            /// </summary>
            FiservAperio,

            /// <summary>
            /// Image scanning through OnBase only
            /// </summary>
            TrustedScanningClient,

            /// <summary>
            /// There is some specific use of the product which is solely for uploading/copying where both the source and target are OnBase knowledgebases.
            /// </summary>     
            /// <remarks>
            /// This replaces the legacy <c>KT</c> value.
            /// </remarks>
            KnowledgeTransferOnly,

            /// <summary>
            /// A client being used within a user field reporting mobile environment
            /// </summary>
            FieldReportingClient,

            /// <summary>
            /// Replaces old legacy usage of "ArchivalApplication"
            /// </summary>
            /// <remarks>
            /// This replaces the legacy <c>ArchivalApplication</c> value.
            /// </remarks>
            ArchivalAPI,

            /// <summary>
            /// Represents a county recording
            /// </summary>
            CountyRecording,

            /// <summary>
            /// Indicates that Courts Microfilm is using the OnBase Foundation API product
            /// </summary>
            IntegrationForCourtView,

            /// <summary>
            /// Indicates that LawsonTEM is using the OnBase Foundation API product
            /// </summary>
            IntegrationForLawsonTEM,

            /// <summary>
            /// Indicates that hospital system is using the Concurrent I8 MFD License
            /// </summary>
            IntegrationForPFUMediastaffADKiosk,

            /// <summary>
            /// Indicates that HP MFDs are using the OnBase MFD product
            /// </summary>
            IntegrationForHPMFP,

            /// <summary>
            /// Indicates that EMR is using the concurrent client.
            /// </summary>
            IntegrationForEMRConcurrentClient,

            /// <summary>
            /// Indicates that currently this is leveraging ECopy products for a 2D scanning solution
            /// </summary>
            IntegrationForECopy,

            /// <summary>
            /// Indicates that the R4 Integration is active
            /// </summary>
            IntegrationForR4,

            /// <summary>
            /// Indicates that the ReQuord Connector Integration Partner is active
            /// </summary>
            IntegrationForReQuordConnector,

            /// <summary>
            /// Indicates that the Misys Fusion Banking Credit Management Enterprise solution is leveraging the OnBase Foundation API
            /// </summary>
            IntegrationForMisysFusionBankingCreditManagementEnterprise,

            /// <summary>
            /// Indicates that external users will be connected into OnBase in a secure way
            /// </summary>
            ExternalAccess,

            /// <summary>
            /// Indicates that Konica Minolta is using the designated API for their scanning solution
            /// </summary>
            IntegrationForKonicaMinoltaMFP,

            /// <summary>
            /// Indicates whether or not Full Page OCR will be occuring on the environment
            /// </summary>
            FullPageOCR,

            /// <summary>
            /// Indicates that Intelligent Capture for AP will be utilized for the environment
            /// </summary>
            IntelligentCaptureForAP,

            /// <summary>
            /// Indicates that Intelligent Capture for EOB will be used for the environment
            /// </summary>
            IntelligentCaptureForEOB,

            /// <summary>
            /// Indicates whether or not Intelligent Classification Technology will be used
            /// </summary>
            IntelligentClassification,

            /// <summary>
            /// Indicates whether or not Image Processing Libraries will be used
            /// </summary>
            ImageProcessing,

            /// <summary>
            /// Represents these customized processes
            /// </summary>
            CustomProcessing,

            /// <summary>
            /// Indicates that ObnoNia software is connected to OnBase in this environment
            /// </summary>
            ObnoNiaIntegration,

            /// <summary>
            /// Indicates that Insurance Field Adjuster is being used in this environment
            /// </summary>
            OnBaseInsuranceFieldAdjusterApplication,

            /// <summary>
            /// Indicates that KYOCERA MFP Integration Partner is active on this system
            /// </summary>
            IntegrationForKYOCERA,

            /// <summary>
            /// Indicates that the Sharp MFP Integration Partner is active on this environment
            /// </summary>
            IntegrationForSharp,

            /// <summary>
            /// Indicates that users are using the management controls for this application
            /// </summary>
            Configuration,

            /// <summary>
            /// Indicates that the Briefcase product is being used
            /// </summary>
            MobileBriefcase,

            /// <summary>
            /// Indicates that the Tempest Development Group is the Integration Partner for this connection
            /// </summary>
            IntegrationForTempestDevelopmentGroup,

            /// <summary>
            /// Indicates that Meritage Systems is an integration partner which uses this product version.
            /// </summary>
            IntegrationForMeritageSystems,

            /// <summary>
            /// Included with Nuance PDF products - used to help detect whether it is a trusted client which will utilize the Nuance API
            /// </summary>
            IntegrationForNuancePDFProducts,

            /// <summary>
            /// Indicates that eCapture for Android is being utilized in this environment
            /// </summary>
            MobileeCaptureForAndroid,

            /// <summary>
            /// Indicates that this environment is utilizing the Xerox Direct Connect MFP solution
            /// </summary>
            IntegrationForXerox,

            /// <summary>
            /// Indicates that Canon MFP Integration Partner's software is present in this environment
            /// </summary>
            IntegrationForCanon,

            /// <summary>
            /// Indicates that this environment will be utilizing the Plan Review Integration Toolkit
            /// </summary>
            PlanReviewIntegrationToolkit,

            /// <summary>
            /// Indicates that Ricoh MFP Integration Partner software has been installed in this environment
            /// </summary>
            IntegrationForRicoh,

            /// <summary>
            /// Indicates that Image Form Composition license is involved with this environment.
            /// Image Form Composition is a sub-feature of the Forms Processing Module.
            /// </summary>
            ImageFormComposition,

            /// <summary>
            /// Indicates that Journal Tech is a partner for this environment and will be sending documents for import and communication with Foundation API
            /// </summary>
            IntegrationForJournalTechnologies,

            /// <summary>
            /// Indicates that the web toolkit for Agenda Management should be enabled for this application connection
            /// </summary>
            AgendaManagement,

            /// <summary>
            /// Indicates that eCapture for iOS will be utilized in this environment.
            /// </summary>
            MobileeCaptureiOS,

            /// <summary>
            /// Indicates that Interactive Data Capture license is used in this environment
            /// </summary>
            InteractiveDataCapture,

            /// <summary>
            /// Indicates that the Reinsurance solution is utilizing the Web Services API within this enviornment.
            /// </summary>
            /// <remarks>
            /// This replaces the legacy <c>OnBaseReinsuranceMarketplace</c> value.
            /// </remarks>
            OnBaseReinsuranceMarketplace,

            /// <summary>
            /// Indicates that BSA Software is a partner for this environment and will be using the Foundation API
            /// </summary>
            IntegrationForBSASoftware,

            /// <summary>
            /// Indicates that the Revenue Cycle Management solution is utilizing the Web Services API within this environment.
            /// </summary>
            RevenueCycleManagement,

            /// <summary>
            /// Indicates that the WorkView product is being used in the environment.
            /// </summary>
            WorkView,

            /// <summary>
            /// Indicates that this is a XML Auto Import Connection.
            /// </summary>
            XMLImport,

            /// <summary>
            /// Indicates that Fuji Xerox is a partner for this environment and will be sending documents for import and communication via the Foundation API product
            /// </summary>
            IntegrationForFujiXerox,

            /// <summary>
            /// Indicates that Lexmark is a partner for this environment and will be sending documents for import and communication via the Foundation API product
            /// </summary>
            IntegrationForLexmark,
            AppEnabler = 53,
            CLMResultsway = 54,
            CSMWorkview = 55,
            CaptureClient = 56,
            CaptureWorkstation = 57,
            CaseManagement = 58,
            Collaboration = 59,
            ContentComposer = 60,
            DeviceCase = 61,
            DeviceMa = 62,
            DeviceScanStation = 63,
            DirectedWorkstation = 64,
            DisconnectedMode = 65,
            DocumentComposition = 66,
            EAddIn = 67,
            EasyDocumentIntake = 68,
            ElectronicForms = 69,
            EmailConnector = 70,
            External = 71,
            FormSmartConnector = 72,
            FormsDesigner = 73,
            FujiXeroxConnector = 74,
            Healthcare = 75,
            InscanePDF = 76,
            IntegrationServer = 77,
            KyoceraConnector = 78,
            LexmarkConnector = 79,
            MDSQuery = 80,
            MailboxImporter = 81,
            MedicalApplicationServer = 82,
            MeldanixMobileConnect = 83,
            MobileCapture = 84,
            NGLInfoMgmt = 85,
            OnBaseBriefcase = 86,
            PluginManagerDispatcher = 87,
            RavenHeightTouch = 88,
            ReportingDashboards = 89,
            Retrieval = 90,
            ScanningService = 91,
            SharpConnector = 92,
            StatusMonitor = 93,
            TempDispatcher = 94,
            WebRetrieval = 95,
            WebWorkView = 96,
            WebWorkstation = 97,
            Webstart = 98,
            Workflow = 99,
            WorkflowWorkStation = 100,
            WorkflowWorkView = 101,
            XeroxAlternateDeviceDriver = 102,
            XeroxConnector = 103,
            XeroxWorkplaceConnector = 104,
            // The configuration repository's (017) Studio login, which consumes no licence at
            // connect; no code or data gives its number, and it is classified as any unlisted one.
            All = 199,
        }

        #endregion Nested Types

        #region Private Variables

        /// <summary>
        /// Each instance builds its own logging sink when constructed, including clones, which
        /// share it through MemberwiseClone.
        /// </summary>
        private ILoggingSink logger = new ExternalSecurityProfile("AuthenticationProperties", string.Empty);
        private static readonly string usernameSignatureKeyLogMessage = "The 'UsernameSignatureAndKey' property is no longer supported and will be removed in a future release.";
        private string username;
        private string password;
        private string datasource;
        private string domain;
        private string meditechAuthenticationFacility;
        private string idPToken;
        private string oauth2AccessToken;
        AuthenticationMethod authenticationMethod;
        AuthenticationProviderDetails providerDetails;
        private string foreignUserName;
        #endregion Private Variables

        #region Constructors

        /// <summary>
        /// Default constructor
        /// Creates a new instance of the <see cref="T:Meldanix.Core.AuthenticationProperties"/> class.
        /// </summary>
        public AuthenticationProperties()
        {
            // Signed properties are created here and only replaced by Clone, so they are never
            // null.
            SignedProperties = new SignedProps(this);
            UserType = UserType.Undetermined;
            IsPreAuthUsingOnBaseLogin = true;
            this.ClientType = LoginClientType.None;
            this.AdditionalLogInformation = string.Empty;

            // Lookups ignore case and culture, so keys differing only in case collide.
            this.AdditionalProperties = new Dictionary<string, object>( StringComparer.InvariantCultureIgnoreCase );
        }

        #endregion Constructors

        #region Authentication Properties

        #region Access token and OAuth2 tokens

        /// <summary>
        /// Gets or sets the access token.
        /// </summary>
        public AccessToken Token { get; set; }

        /// <summary>
        /// Access token details.
        /// </summary>
        public class AccessToken
        {
            /// <summary>
            /// Token's UID
            /// </summary>
            public string UID;

            /// <summary>
            /// The token's User number
            /// </summary>
            public long Usernum;

            /// <summary>
            /// The token's type
            /// </summary>
            public CoreAccessTokenType TokenType;

            /// <summary>
            /// The token's product
            /// </summary>
            public CoreAccessTokenProduct Product;

            /// <summary>
            /// The token's device id
            /// </summary>
            public string DeviceID;
        }

        /// <summary>
        /// OAuth2 access token. Setting this property will automatically
        /// set the AuthenticationMethod property to OAuth2AccessToken.
        /// </summary>
        public string OAuth2AccessToken
        {
            get
            {
                return this.oauth2AccessToken;
            }

            set
            {
                // Clearing the token with null or empty leaves the method set to
                // OAuth2AccessToken; only a non-empty token changes it.
                this.oauth2AccessToken = value;
                if (!String.IsNullOrEmpty(this.oauth2AccessToken))
                {
                    this.authenticationMethod = AuthenticationMethod.OAuth2AccessToken;
                }
            }
        }

        /// <summary>
        /// Whether or not to authenticate as a stateless session
        /// </summary>
        public bool StatelessSession { get; set; }

        /// <summary>
        /// OpenID Connect Id token
        /// </summary>
        public string IdPToken 
        { 
            get
            {
                return this.idPToken;
            }
            set
            {
                this.verifyReadOnly();
                this.idPToken = value;
            }
        }

        #endregion Access token and OAuth2 tokens

        /// <summary>
        /// Gets or sets whether the access token expires or not.
        /// </summary>
        public bool AuthTokenExpires { get; set; }

        /// <summary>
        /// Gets or sets a username.
        /// </summary>
        /// <value>A username in OnBase, used to log in to OnBase..</value>
        /// <returns>A string representing the username in OnBase.</returns>
        /// <remarks>
        /// The value is stored upper-cased; the value as given is kept in UserNameCaseSensitive.
        /// </remarks>
        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                verifyReadOnly();

                // A null assignment is ignored, so it leaves the previous username and
                // case-sensitive copy in place rather than clearing them.
                if (value != null)
                {
                    UserNameCaseSensitive = value;
                    // Culture-sensitive ToUpper: the result can differ by thread culture, for
                    // example the Turkish dotted I. The comparison in SetVerifiedUserName uses a
                    // Turkish-insensitive equality for this reason.
                    username = value.ToUpper();
                }
            }
        }

        /// <summary>
        /// The same as Username, except that this will not be capitalized.
        /// It will be what was put in when the username property was set.
        /// </summary>
        internal string UserNameCaseSensitive { get; private set; }

        /// <summary>
        /// A string representing the ForeignIDP username to use in passthru authentication
        /// </summary>
        public string ForeignUserName 
        {
            get
            {
                return foreignUserName;
            }
            set
            {
                this.verifyReadOnly();
                foreignUserName = value;
            }
        }

        /// <summary>
        /// The UserType for this authentication
        /// </summary>
        /// <seealso cref="UserType"/>
        public UserType UserType { get; set; }

        /// <summary>
        /// Extra user information, in the case of Meditech, this holds the Meditech user name,
        /// otherwise it's just client information that can be used in Workflow.
        /// </summary>
        public string ExternalClientNum { get; set; }

        /// <summary>
        /// If the user is an i8 Service User, this specifies if we are going to log in as that user with our service login.
        /// This defaults to true.
        /// </summary>
        public bool IsPreAuthUsingOnBaseLogin { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password to be used to log in to the knowledgebase.</value>
        /// <exception cref="InvalidOperationException">If read only.</exception>
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                verifyReadOnly();
                password = value;
            }
        }

        /// <summary>
        ///Credential equivalent to the password calculated from the username and password.
        ///This property takes precedent over the password property.
        /// </summary>
        public string PasswordEquivalent { get; set; }

        /// <summary>
        /// Gets or sets the datasource to try to authenticate to.
        /// </summary>
        /// <value>The datasource to authenticate to.</value>
        public string Datasource
        {
            get
            {
                return datasource;
            }
            set
            {
                verifyReadOnly();
                datasource = value;
            }
        }

        /// <summary>
        /// Gets or sets the domain that the user should be authenticated in.
        /// </summary>
        /// <value>The domain to be used to login to OnBase.</value>
        /// <remarks>
        /// Only used by the SSType3000 (Enterprise) product. 
        /// This value is only used if the user should be created if authentication through OnBase succeeds.
        /// </remarks>
        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                verifyReadOnly();
                domain = value;
            }
        }

        private void verifyReadOnly()
        {
            if (this.ReadOnly)
                throw new InvalidOperationException("This property is read only.");
        }

        /// <summary>
        /// Gets the signed properties.
        /// </summary>
        /// <value>The signed properties.</value>
        public SignedProps SignedProperties { get; private set; }

        #region Institution ID

        /// <summary>
        /// Gets or sets the institution ID.
        /// </summary>
        /// <value>The institution ID.</value>
        public long? InstitutionID { get; set; }
        #endregion Institution ID

        #region AdditionalProperties
        /// <summary>
        /// AdditionalProperties a dictionary that holds user defined data sent during authentication
        /// </summary>
        public Dictionary<string, object> AdditionalProperties { get; private set; }
        #endregion
        #endregion Authentication

        #region Licensing Properties

        /// <summary>
        /// This property will only return as true if the server is being permitted to set the session shared license by this client.
        /// NOTE: Only applies to SSType2000/SSType3000 not Convent/WebAdmin.
        /// </summary>
        public bool ShareLicenses
        {
            get
            {
                // && binds tighter than ||, so this is true when all three of computer name, MAC
                // and machine ID are present, or when a client session identifier alone is
                // present.
                return (!string.IsNullOrEmpty(this.SignedProperties.ClientComputerName)
                        && !string.IsNullOrEmpty(this.SignedProperties.ClientMACAddress)
                        && !string.IsNullOrEmpty(this.SignedProperties.ClientMachineID)
                        || !string.IsNullOrEmpty(this.SignedProperties.ClientSessionIdentifier)
                        );
            }
        }

        /// <summary>
        /// This property will indicate whether or not the server can/should register workstation licenses on the server.
        /// </summary>
        /// <value>Determines whether or not a workstation license can be registered.</value>
        /// <remarks>
        /// This is just a shortcut for (ShareLicenses AND IsPhysicalMachine);
        /// </remarks>
        public bool CanRegisterWorkstationLicenses
        {
            get
            {
                // A terminal session (non-zero TerminalSessionID) never registers a workstation
                // license, even when licenses are shared.
                return IsPhysicalMachine && ShareLicenses;
            }
        }

        /// <summary>
        /// This property determines whether or not workstation licenses can be consumed for this session.
        /// </summary>
        /// <value>Determines whether or not to consume workstation licenses.  For SSType2000 this also determines if the license uses a TS license if available, or a client license.</value>
        /// <remarks>
        /// This is just a shortcut for ShareLicenses.
        /// </remarks>
        public bool CanConsumeWorkstationLicenses
        {
            get
            {
                return ShareLicenses;
            }
        }

        /// <summary>
        /// Determines whether or not the client is a physical windows machine.
        /// This returns false if the client is a terminal server session.
        /// </summary>
        /// <value>Determines whether or not the client is a terminal server session or not.</value>        
        public bool IsPhysicalMachine
        {
            get
            {
                // Zero session ID is taken as a physical machine; any other value, including
                // negative, counts as a terminal session.
                return this.SignedProperties.TerminalSessionID == 0;
            }
        }

        #endregion Licensing Properties

        #region Public Methods

        /// <summary>
        /// Sets the username signature and key to autheticate as when using this instance for autologon.
        /// </summary>
        public string UsernameSignatureAndKey
        {
            // Always returns null. The setter only logs and stores nothing, but it still throws
            // when read-only.
            get { return null; }
            set
            {
                this.verifyReadOnly();
                TraceLogWriter.Write( usernameSignatureKeyLogMessage );
                logger.Log( "UsernameSignatureAndKey", usernameSignatureKeyLogMessage );
            }
        }

        internal bool ReadOnly { get; set; }

        #region Meditech Specific

        /// <summary>
        ///     Property to get or set the MEAF to authenticate into.
        /// </summary>
        public string MeditechAuthenticationFacility
        {
            get { return meditechAuthenticationFacility; }
            set
            {
                this.verifyReadOnly();
                meditechAuthenticationFacility = value;
            }
        }

        #endregion Meditech Specific

        /// <summary>
        /// Determines whether or not a user name has been verified.
        /// </summary>
        public bool IsUserNameVerified { get; private set; }

        #region Client Properties

        /// <summary>
        /// Verifies the signed property string and assigns its values to the signed properties.
        /// </summary>
        public void ReadSignedPropertyString( string signedPropertyString )
        {
            Guard.StringIsNotNullOrEmpty( signedPropertyString, "signedPropertyString" );
            Guard.StringIsNotNullOrEmpty( this.Datasource, "datasource" );

            // Verification runs against the whole string before anything is parsed, so no property
            // is assigned from a string that fails the check for this data source.
            SignedPropertyUtility.VerifySignedProperty( signedPropertyString, this.Datasource );

            // Pairs are read as key then value, so the string splits on both ';' and ':' and walks
            // two entries at a time. A value holding either separator, or a trailing separator
            // that leaves an odd count, shifts or overruns the pairing and throws
            // IndexOutOfRangeException at signedStrings[i + 1].
            string[] signedStrings = signedPropertyString.Split( ';', ':' );

            for ( int i = 0; i < signedStrings.Length; i += 2 )
            {
                // Keys match without regard to case. Unknown keys are skipped silently, but they
                // still mark AnyPropertiesSet.
                switch ( signedStrings[i].ToLowerInvariant() )
                {
                    case "servicelogin":
                        // Convert.ToBoolean accepts only "true" or "false" in any case. Any other
                        // text throws FormatException partway through, leaving earlier pairs
                        // already applied.
                        this.SignedProperties.ServiceLogin = Convert.ToBoolean( signedStrings[i + 1] );
                        break;
                    case "deferlicense":
                        this.SignedProperties.DeferLicense = Convert.ToBoolean( signedStrings[i + 1] );
                        break;
                    case "consumelicense":
                        this.SignedProperties.ConsumeLicense = Convert.ToBoolean( signedStrings[i + 1] );
                        break;
                    case "checklicense":
                        // The signed key states whether to check licenses, so its value is
                        // inverted: "checklicense:false" sets SkipLicenseChecks to true.
                        this.SignedProperties.SkipLicenseChecks = !Convert.ToBoolean( signedStrings[i + 1] );
                        break;
                    case "querymeter":
                        this.SignedProperties.QueryMetering = Convert.ToBoolean( signedStrings[i + 1] );
                        break;
                    case "bypasstimeout":
                        this.SignedProperties.BypassTimeout = Convert.ToBoolean( signedStrings[i + 1] );
                        break;
                    case "querysecurity":
                        this.SignedProperties.QuerySecurity = Convert.ToBoolean( signedStrings[i + 1] );
                        break;
                    case "licensetype":
                        // Parsing is case-insensitive and accepts names or numbers. A number
                        // outside the declared members is still accepted as a value of the enum.
                        this.SignedProperties.ProductClassificationType = (AuthenticationProperties.ProductClassificationType)Enum.Parse( typeof( ProductClassificationType ), signedStrings[i + 1], true );
                        break;
                    case "terminalsessionid":
                        this.SignedProperties.TerminalSessionID = Convert.ToInt64( signedStrings[i + 1] );
                        break;
                    case "clientcomputer":
                        this.SignedProperties.ClientComputerName = signedStrings[i + 1];
                        break;
                    case "clientmac":
                        this.SignedProperties.ClientMACAddress = signedStrings[i + 1];
                        break;
                    case "registerproduct":
                        this.SignedProperties.RegisteredWorkstationProduct = Convert.ToInt64( signedStrings[i + 1] );
                        break;
                    case "clientmachineid":
                        this.SignedProperties.ClientMachineID = signedStrings[i + 1];
                        break;
                }
                // Set once per pair, so any non-empty signed string leaves this true even if no
                // key was recognised.
                this.SignedProperties.AnyPropertiesSet = true;
            }

            // Setting ServiceLogin to true again reapplies its forced licensing values. Any later
            // key in the string, such as consumelicense or registerproduct, may have overwritten
            // them, so the service values always win whatever the key order.
            if ( this.SignedProperties.ServiceLogin )
                this.SignedProperties.ServiceLogin = true;
        }

        public Meldanix.Common.Core.LoginClientType ClientType { get; set; }

        /// <summary>
        /// This property holds any additional details about the login.
        /// </summary>
        public string AdditionalLogInformation { get; set; }
        #endregion Client Properties

        /// <summary>
        /// Attempts to set the user's verified name on this instance.
        /// </summary>
        /// <returns>True if the verification is successful, false if not. If a false is returned, the username properties will not be changed.</returns>
        /// <remarks>
        /// Note that setting verified user name changes the domain and user name if IIS is authenticated. 
        /// If IIS is not authenticated, this will fail and return false.
        /// If the username from IIS passthru does not match the current user name of the instance, then this will fail and return false.
        /// </remarks>
        public bool SetVerifiedUserName()
        {
            string currentUser = CoreUtility.CurrentIdentityName;

            if ( String.IsNullOrEmpty(currentUser) )
            {
                logger.Log( "SetVerifiedUserName", "No user information passed up. Are the virtual directory authentication settings configured to forward user credentials?" );
                return false;
            }

            string[] splitData = currentUser.Split( '\\' );
            if ( splitData.Length == 2 )
            {
                // Mismatch is checked only when both names are non-empty. An empty current
                // Username accepts whatever identity is passed up.
                if ( !String.IsNullOrEmpty(Username) && splitData[1].Length > 0 && !Meldanix.Core.Authentication.Support.StringsEqualIgnoreTurkish(Username, splitData[1]) )
                {
                    logger.Log( "SetVerifiedUserName", "Username found for autologon does not match user name passed up from client." );
                    return false;
                }

                // These setters throw InvalidOperationException on a read-only instance, after the
                // checks above have already passed.
                Domain = splitData[0];
                Username = splitData[1];
                IsUserNameVerified = true;

                return true;
            }

            logger.Log( "SetVerifiedUserName", "Failed to split username: " + currentUser );
            return false;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // ReadOnly, tokens and credentials are copied as they are, so a read-only instance
            // yields a read-only clone.
            var retVal = (AuthenticationProperties)this.MemberwiseClone();
            retVal.SignedProperties = (AuthenticationProperties.SignedProps)this.SignedProperties.Clone();
            // Without this, read-only checks on the copy's signed properties would consult the
            // original instance.
            retVal.SignedProperties.Parent = retVal;

            // The copy's dictionary uses the default case-sensitive comparer, unlike the
            // constructor's. Values are copied by reference, so mutable values stay shared between
            // clones.
            retVal.AdditionalProperties = new Dictionary<string, object>();
            foreach (var item in this.AdditionalProperties)
            {
                retVal.AdditionalProperties.Add(item.Key, item.Value);
            }

            return retVal;
        }

        /// <summary>
        /// When the intersystems gateway is used for an IDP environment, this will set the saml response document
        /// received in the authentication call.
        /// </summary>
        /// <param name="result">the result returned from the InterSystems Gateway datasourceAccess for IDP authentication</param>
        public void SetForeignAuthnResult(ForeignAuthnResult result)
        {
            // Overwrites any earlier result under the same key; null is stored as is.
            this.AdditionalProperties[key_foreignAuthnResult] = result;
        }

        /// <summary>
        /// When the intersystems gateway is used for an IDP environment, this will get the saml response document
        /// received in the authentication call.
        /// </summary>
        public ForeignAuthnResult GetForeignAuthnResult()
        {
            if (this.AdditionalProperties.ContainsKey(key_foreignAuthnResult))
            {
                // A value of another type stored under this key gives null rather than an
                // exception.
                return this.AdditionalProperties[key_foreignAuthnResult] as ForeignAuthnResult;
            }
            return null;
        }

        /// <summary>
        /// Gets the OnBase authenticated identity, containing things like claims.
        /// </summary>
        public System.Security.Claims.ClaimsIdentity AuthenticatedIdentity { get; set; } 

        /// <summary>
        /// The authentication method this instance will use.
        /// </summary>
        public AuthenticationMethod AuthenticationMethod 
        {
            get
            {
                return this.authenticationMethod;
            }
            set
            {
                this.verifyReadOnly();
                // don't set if the OAuth2AccessToken property has been set.
                if (!String.IsNullOrEmpty(this.OAuth2AccessToken))
                {
                    return;
                }
                this.authenticationMethod = value;
            }
         }

        /// <summary>
        /// Provider deatails in case of passthru to apollo
        /// </summary>
        public AuthenticationProviderDetails ProviderDetails { 
            get 
            {
                // Created lazily, so the getter never returns null; assigning null just makes the
                // next read create an empty one.
                if (this.providerDetails == null)
                {
                    this.providerDetails = new AuthenticationProviderDetails();
                }

                return this.providerDetails;
            }
            set
            {
                this.providerDetails = value;
            }
        
        }

        #endregion Public Methods
    }
}
