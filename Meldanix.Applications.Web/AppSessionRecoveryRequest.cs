using Meldanix.Common.Core;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// App Session Recovery Request
    /// </summary>
    public class AppSessionRecoveryRequest
    {
        /// <summary>
        /// Property used to restrict the use of the client to users who have one or more of the required licenses.
        /// </summary>
        public long[] LicensesRequireOneOf { get; set; }

        /// <summary>
        /// Property used to restrict the use of the client to users who have all of the required licenses.
        /// </summary>
        public long[] RequiredLicenses { get; set; }

        /// <summary>
        /// BAET will be the only way to create a session, no manual login option will be available for the client.
        /// </summary>
        public bool EnableAutoLogin { get; set; }

        /// <summary>
        /// Indicates whether the Login page will be forced to appear.
        /// The StandardLoginPage will be appended with Credentials section.
        /// </summary>
        public bool ForceSSO { get; set; }

        /// <summary>
        /// LocaleName
        /// </summary>
        public string LocaleName { get; set; }

        /// <summary>
        /// EnableCoreQueryAPILicense
        /// </summary>
        public bool EnableCoreQueryAPILicense { get; set; }

        /// <summary>
        /// Property
        /// </summary>
        public string[] Property { get; set; }

        /// <summary>
        /// RestrictDocumentQueries
        /// </summary>
        public bool RestrictDocumentQueries { get; set; }

        /// <summary>
        /// IdpToken
        /// </summary>
        public string IdpToken { get; set; }

        /// <summary>
        /// SecurityLogClientType
        /// </summary>
        public LoginClientType SecurityLogClientType { get; set; }

        /// <summary>
        /// InstitutionId
        /// </summary>
        public long InstitutionId { get; set; }

        /// <summary>
        /// DomainName
        /// </summary>
        public string DomainName { get; set; }

        /// <summary>
        /// Gets flag whether login is a teller only
        /// </summary>
        public bool? TellerOnly { get; set; }

        /// <summary>
        /// EpicEncryptedToken
        /// </summary>
        public string EpicEncryptedToken { get; set; }

        /// <summary>
        /// UserType
        /// </summary>
        public string UserType { get; set; }

        /// <summary>
        /// Externalclientnum
        /// </summary>
        public string Externalclientnum { get; set; }

        /// <summary>
        /// EnableMeditechIPBasedAuthentication
        /// </summary>
        public bool EnableMeditechIPBasedAuthentication { get; set; }

        /// <summary>
        /// Browser Name with Version
        /// </summary>
        public string BrowserNameWithVersion { get; set; }

        /// <summary>
        /// Property used to disabled client functionality. We want to limit the functionality of the client,
        /// but to allow access to continue to the rest of the application. This is only valid during session recovery.
        /// </summary>
        public bool LimitFunctionality { get; set; }

        /// <summary>
        /// Web Client.
        /// </summary>
        public bool IsWebClient { get; set; }

        /// <summary>
        /// OEM Type.
        /// </summary>
        public Login.OEMType OEMType { get; set; }

        /// <summary>
        /// Client machine.
        /// </summary>
        public ClientMachineInfo ClientMachine { get; set; }

        /// <summary>
        /// Browser Identifier.
        /// </summary>
        public string BrowserIdentifier { get; set; }

        /// <summary>
        /// Core access token.
        /// </summary>
        public string CoreAccessToken { get; set; }

        /// <summary>
        /// OAuth2 information.
        /// </summary>
        public OAuth2Info OAuth2Info { get; set; }
    }
}
