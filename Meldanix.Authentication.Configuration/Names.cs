/*
 * String constants for configuration naming. SectionName names the section and the others are
 * shorter keys, most of them in camelCase. Because they are const, each value is copied into
 * calling assemblies at compile time, so changing one means rebuilding those callers. Several
 * constant names differ from their values: IUserStoreManager holds "userStoreManager", UserPop
 * holds "userPopulation", SystemIdentifier holds "sysId", and Tentants holds "tenants".
 */
namespace Meldanix.Authentication.Configuration
{
    using System.Configuration;
    using System.Security.Cryptography.X509Certificates;

    public static class Names
    {
        public const string SectionName = "Meldanix.Authentication";

        public const string LegacySso = "legacySSO";
        public const string Adfs = "adfs";
        public const string Logging = "logging";
        public const string OnBaseEntrust = "onBaseEntrust";
        public const string IdP = "idp";

        public const string EventLog = "eventLog";
        public const string Trace = "trace";

        

        public const string Tentants = "tenants";
        public const string Tenant = "tenant";

        public const string UserStores = "userStores";
        public const string UserStore = "userStore";

        public const string Providers = "providers";
        public const string Provider = "provider";

        public const string IUserStoreManager = "userStoreManager";
        public const string UserPop = "userPopulation";
        public const string UserPopulations = "userPopulations";

        public const string ErrorPage = "errorPage";

        public const string Level = "level";
        public const string Name = "name";
        public const string FriendlyName = "friendlyName";
        public const string AppServer = "appServer";
        public const string Dsn = "dsn";

        public const string Type = "type";
        public const string ProgId = "progId";

        public const string KeyHashes = "keyHashes";
        public const string KeyHash = "keyHash";

        public const string Settings = "settings";
        public const string PublicKeyHash = "publicKeyHash";

        public const string Method = "method";
        public const string TrustedIssuers = "trustedIssuers";
        public const string Certificate = "certificate";

        public const string SystemIdentifier = "sysId";

        public const string X509FindType = "x509FindType";
        public const string FindValue = "findValue";
        /// <summary>
        /// These two values begin with capital letters, unlike the other keys, so any lookup that
        /// compares them exactly must use this casing.
        /// </summary>
        public const string X509StoreName = "X509StoreName";
        public const string X509StoreLocation = "X509StoreLocation";
    }
}
