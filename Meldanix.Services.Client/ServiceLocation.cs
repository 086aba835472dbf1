/*
 * Describes one service endpoint a client can log in to: its display name, data source, service
 * URL, default domain, identity-provider settings and which authentication mechanism to use. An
 * instance is built from explicit arguments, from a registry key or from the attributes of an XML
 * element. The registry and XML readers share lookup helpers and fall back to Standard
 * authentication when the stored type doesn't parse.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Xml;
namespace Meldanix.Services.Client
{
    [Serializable]
    [DebuggerDisplay("{Name} - {ServiceUrl}")]
    public class ServiceLocation
    {
        /// <summary>
        /// These are the value names read from the registry and XML. The readers spell the same
        /// strings inline, so editing a constant here alone doesn't change what is read.
        /// </summary>
        public static class Keys
        {
            public const string REGISTY_DATA_SOURCE = "DefaultDataSource";

            public const string CONFIG_DATA_SOURCE = "DataSource";

            public const string DOMAIN_NAME = "DefaultDomain";

            public const string FRIENDLY_NAME = "FriendlyName";

            public const string IDP_URL = "IdpUrl";

            public const string IDP_CLIENT_ID = "IdpClientId";

            public const string IS_INSTITUTION = "UseInstitution";

            public const string SERVICE_PATH = "ServicePath";

            public const string AUTH_TYPE = "AuthenticationType";
        }

        public bool UseInstitution { get; private set; }

        public string Name { get; }

        public string DataSource { get; private set; }

        public string ServiceUrl { get; }

        public string DefaultDomain { get; private set; }

        public string IdpUrl { get; private set; }

        public string IdpClientId { get; private set; }

        public ServiceLoginInformation.AuthUsed AuthUsed { get; private set; }

        public bool UseStandardAuth => AuthUsed == ServiceLoginInformation.AuthUsed.Standard;

        public bool UseNTAuthentication => AuthUsed == ServiceLoginInformation.AuthUsed.NTAuthentication;

        public bool UseADFS => AuthUsed == ServiceLoginInformation.AuthUsed.ADFS;

        /// <summary>
        /// True when this location is used for one connection only.
        /// </summary>
        public bool SingleConnect { get; private set; }

        public bool UseIdp => AuthUsed == ServiceLoginInformation.AuthUsed.Idp;

        /// <summary>
        /// The service URL and identity-provider values are trimmed, but the name, data source and
        /// domain are kept as given; null arguments stay null.
        /// </summary>
        public ServiceLocation(string name, string datasource, string serviceLocation, ServiceLoginInformation.AuthUsed authUsed = ServiceLoginInformation.AuthUsed.Standard, bool useInstitution = false, string defaultDomain = null, string idpUrl = null, string idpClientId = null, bool singleConnect = false)
        {
            Name = name;
            SingleConnect = singleConnect;
            DataSource = datasource;
            ServiceUrl = serviceLocation?.Trim();
            AuthUsed = authUsed;
            UseInstitution = useInstitution;
            DefaultDomain = defaultDomain;
            IdpUrl = idpUrl?.Trim();
            IdpClientId = idpClientId?.Trim();
        }

        internal ServiceLocation(RegistryKey key)
        {
            // Missing registry values become empty strings, not null, and SingleConnect is never
            // set here, so it stays false. The data source comes from DefaultDataSource here but
            // from DataSource in the XML reader.
            DataSource = GetString(key, "DefaultDataSource");
            DefaultDomain = GetString(key, "DefaultDomain");
            Name = GetString(key, "FriendlyName");
            IdpUrl = GetString(key, "IdpUrl")?.Trim();
            IdpClientId = GetString(key, "IdpClientId")?.Trim();
            UseInstitution = GetBool(key, "UseInstitution");
            ServiceUrl = GetString(key, "ServicePath")?.Trim();
            // Enum.TryParse ignores case and accepts alias names and numbers, so "domain" and "2"
            // both read as NTAuthentication; any other text falls back to Standard.
            if (!Enum.TryParse<ServiceLoginInformation.AuthUsed>(GetString(key, "AuthenticationType")?.Trim(), ignoreCase: true, out var result))
            {
                result = ServiceLoginInformation.AuthUsed.Standard;
            }
            AuthUsed = result;
        }

        internal ServiceLocation(XmlReader reader)
        {
            // This reads attributes of the element the reader is on. Each lookup moves the reader
            // onto the attribute it finds, so afterwards the reader can sit on an attribute rather
            // than the element.
            DataSource = GetString(reader, "DataSource");
            DefaultDomain = GetString(reader, "DefaultDomain");
            Name = GetString(reader, "FriendlyName");
            IdpUrl = GetString(reader, "IdpUrl")?.Trim();
            IdpClientId = GetString(reader, "IdpClientId")?.Trim();
            UseInstitution = GetBool(reader, "UseInstitution");
            ServiceUrl = GetString(reader, "ServicePath")?.Trim();
            if (!Enum.TryParse<ServiceLoginInformation.AuthUsed>(GetString(reader, "AuthenticationType")?.Trim(), ignoreCase: true, out var result))
            {
                result = ServiceLoginInformation.AuthUsed.Standard;
            }
            AuthUsed = result;
        }

        private static string GetString(RegistryKey registryKey, string key)
        {
            object value = registryKey.GetValue(key);
            if (value != null)
            {
                return value.ToString();
            }
            return string.Empty;
        }

        private static string GetString(XmlReader reader, string key)
        {
            if (reader.MoveToAttribute(key))
            {
                return reader.Value;
            }
            return string.Empty;
        }

        private static bool GetBool(RegistryKey registryKey, string key)
        {
            object value = registryKey.GetValue(key);
            // Convert.ToBoolean turns a numeric registry value of 0 into false and any other
            // number into true. A string must name a boolean, such as "True", or it throws
            // FormatException.
            return value != null && Convert.ToBoolean(value);
        }

        private static bool GetBool(XmlReader reader, string key)
        {
            // An absent attribute reads as false; a present one must be "true" or "false" in any
            // case, or Convert.ToBoolean throws.
            return reader.MoveToAttribute(key) && Convert.ToBoolean(reader.Value);
        }
    }
}
