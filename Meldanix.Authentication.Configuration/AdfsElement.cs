/*
 * Reads the ADFS part of the authentication configuration. Four flags come from attributes on the
 * element itself, and a nested wsTrust element holds the trust settings that the outer class
 * passes through. Each flag getter reads its configuration value on first access and then caches
 * it in a nullable field, so later reads never go back to the property bag. The nested WSTrust
 * class caches its child elements after their first lookup in the same way. Those child elements
 * take their value from the element's text content rather than from attributes, because each
 * overrides DeserializeElement to read that content directly.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Xml;
using ServiceModelSecurity = System.ServiceModel.Security;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Configuration element for defining Active Directory Federation Services (ADFS)
    /// </summary>
    public class AdfsElement : ConfigurationElement
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="AdfsElement"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty("enabled", IsRequired = false, DefaultValue = false)]
        public bool Enabled 
        {
            get
            {
                // A null field means the value has not been read yet. Once set, it is never
                // cleared, so the first value read stays in effect for the life of this element
                // instance.
                if (!enabled.HasValue)
                {
                    // The declared default of false applies when the attribute is absent, so the
                    // cast always has a value.
                    enabled = (bool)this["enabled"];
                }

                return enabled.Value;
            }
        }

        /// <summary>
        /// Backing cache for Enabled, null until the first read.
        /// </summary>
        private bool? enabled;

        /// <summary>
        /// Gets a value indicating whether to log client side ADFS events.
        /// </summary>
        /// <value>
        /// <c>true</c> if log client events; otherwise, <c>false</c>. </value>
        [ConfigurationProperty("logClientEventsToEventLog", IsRequired = false, DefaultValue = false)]
        public bool LogClientEventsToEventLog 
        {
            get
            {
                // Same read-once caching as Enabled: a configuration change made after the first
                // read is not seen here.
                if (!logClientEventsToEventLog.HasValue)
                {
                    logClientEventsToEventLog = (bool)this["logClientEventsToEventLog"];
                }

                return logClientEventsToEventLog.Value;
            }
        }

        /// <summary>
        /// Cache for LogClientEventsToEventLog, filled on first access.
        /// </summary>
        private bool? logClientEventsToEventLog;

        /// <summary>
        /// Gets a value indicating whether only authentication should be performed, without authorization
        /// </summary>
        /// <value>
        ///   <c>true</c> if authentication only; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty("authenticationOnly", IsRequired = false, DefaultValue = false)]
        public bool AuthenticationOnly 
        {
            get
            {
                if (!authenticationOnly.HasValue)
                {
                    // Read once, with false used when the authenticationOnly attribute is missing.
                    authenticationOnly = (bool)this["authenticationOnly"];
                }

                return authenticationOnly.Value;
            }
        }

        private bool? authenticationOnly;
        
        /// <summary>
        /// Gets a value indicating whether user attributes (e.g. user's name, group membership) should be synchronized on automatic login.
        /// </summary>
        /// <value>
        ///   <c>true</c> if user attributes should be synced; otherwise, <c>false</c>.
        /// </value>
        [ConfigurationProperty("synchronizeUserAttributes", IsRequired = false, DefaultValue = false)]
        public bool SyncUserAttributesOnAutoLogon
        {  
            get
            {
                if (!synchronizeUserAttributes.HasValue)
                {
                    // The property name and the configuration attribute differ: the value comes
                    // from the synchronizeUserAttributes attribute.
                    synchronizeUserAttributes = (bool)this["synchronizeUserAttributes"];
                }

                return synchronizeUserAttributes.Value;
            }
        }

        /// <summary>
        /// Cache tied to the synchronizeUserAttributes attribute, null until
        /// SyncUserAttributesOnAutoLogon is first read.
        /// </summary>
        private bool? synchronizeUserAttributes;

        /// <summary>
        /// Trust details used to communicate with ADFS STS
        /// </summary>
        [ConfigurationProperty("wsTrust", IsRequired = false)]
        private WSTrust Trust
        {
            get
            {
                // The nested element is looked up once and kept, and every pass-through property
                // below goes through this getter.
                if (wsTrust == null)
                {
                    wsTrust = (WSTrust)this["wsTrust"];
                }

                return wsTrust;
            }
        }

        /// <summary>
        /// Cached wsTrust element shared by all the pass-through properties.
        /// </summary>
        private WSTrust wsTrust;

        /// <summary>
        /// Gets ADFS Endpoint Address
        /// </summary>
        public string ADFSEndpointAddress
        {
            get
            {
                // Returns the text read from the adfsEndpointAddress child. It stays null when
                // that child was never deserialized, because Address is only set in
                // DeserializeElement.
                return Trust.ADFSEndpointAddress.Address;
            }
        }

        /// <summary>
        /// Gets security mode
        /// </summary>
        public SecurityMode SecurityMode
        {
            get
            {
                // When the configured text does not parse as a SecurityMode, Mode keeps the enum's
                // default value.
                return Trust.SecurityMode.Mode;
            }
        }

        /// <summary>
        /// Gets trust version for the security token service (STS)
        /// </summary>
        public ServiceModelSecurity.TrustVersion TrustVersion
        {
            get
            {
                // Null when the trustVersion text is neither of the two recognised names, or when
                // that element was not read.
                return Trust.TrustVersion.Version;
            }
        }

        /// <summary>
        /// Gets URL for application that token should be sent
        /// </summary>
        public string AppliesTo
        {
            get
            {
                // Text content of the appliesTo child, returned as written with no URI parsing.
                return Trust.AppliesTo.AppliesToURL;
            }
        }

        /// <summary>
        /// Gets the specified credentials
        /// </summary>
        public ISpecifiedCredentials SpecifiedCredentials
        {
            get
            {
                // The nested specifiedCredentials element is handed out through the
                // ISpecifiedCredentials interface.
                return Trust.SpecifiedCredentials;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Forces the use of NTLM
        /// </summary>
        public bool ForceNTLM
        {
            get
            {
                // Read on every access from the wsTrust element, with false when the forceNTLM
                // attribute is absent.
                return Trust.ForceNTLM;
            }
        }

        /// <summary>
        /// Wraps the wsTrust child. One setting, forceNTLM, is an attribute; the rest are child
        /// elements whose text content carries the value.
        /// </summary>
        private class WSTrust : ConfigurationElement
        {
            /// <summary>
            /// These constants are the names passed to the indexer, so each must match its
            /// ConfigurationProperty name to reach the declared property.
            /// </summary>
            private const string adfsEndpointAddress = "adfsEndpointAddress";
            private const string securityMode = "securityMode";
            private const string trustVersion = "trustVersion";
            private const string forceNTLM = "forceNTLM";
            private const string appliesTo = "appliesTo";
            private const string specifiedCredentials = "specifiedCredentials";

            [ConfigurationProperty("forceNTLM", DefaultValue = false, IsRequired = false)]
            public bool ForceNTLM
            {
                // Unlike the other members, this value is not cached, so each read goes to the
                // indexer.
                get { return (bool)this[forceNTLM]; }
            }

            private ADFSEndpointAddressConfigurationElement _endpointElement;
            [ConfigurationProperty("adfsEndpointAddress")]
            public ADFSEndpointAddressConfigurationElement ADFSEndpointAddress
            {
                get
                {
                    // Child elements are cached on first lookup, the same way as the outer flags.
                    if (_endpointElement == null)
                    {
                        _endpointElement = (ADFSEndpointAddressConfigurationElement)this[adfsEndpointAddress];
                    }

                    return _endpointElement;
                }

            }

            private SecurityModeConfigurationElement _securityModeElement;
            [ConfigurationProperty("securityMode")]
            public SecurityModeConfigurationElement SecurityMode
            {
                get
                {
                    if (_securityModeElement == null)
                    {
                        _securityModeElement = (SecurityModeConfigurationElement)this[securityMode];
                    }

                    return _securityModeElement;
                }

            }

            private TrustVersionConfigurationElement _trustVersionElement;
            [ConfigurationProperty("trustVersion")]
            public TrustVersionConfigurationElement TrustVersion
            {
                get
                {
                    if (_trustVersionElement == null)
                    {
                        _trustVersionElement = (TrustVersionConfigurationElement)this[trustVersion];
                    }

                    return _trustVersionElement;
                }
            }

            private AppliesToConfigurationElement _appliesToElement;
            [ConfigurationProperty("appliesTo")]
            public AppliesToConfigurationElement AppliesTo
            {
                get
                {
                    if (_appliesToElement == null)
                    {
                        _appliesToElement = (AppliesToConfigurationElement)this[appliesTo];
                    }

                    return _appliesToElement;
                }
            }

            private SpecifiedCredentialsElement _specifiedCredentialsElement;
            [ConfigurationProperty("specifiedCredentials")]
            public SpecifiedCredentialsElement SpecifiedCredentials
            {
                get
                {
                    if (_specifiedCredentialsElement == null)
                    {
                        _specifiedCredentialsElement = (SpecifiedCredentialsElement)this[specifiedCredentials];
                    }

                    return _specifiedCredentialsElement;
                }
            }

            public class ADFSEndpointAddressConfigurationElement : ConfigurationElement
            {
                public string Address
                {
                    get;
                    private set;
                }

                protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
                {
                    // ReadElementContentAsString consumes the whole element and returns its text,
                    // so the address must be written as element text, not as an attribute.
                    this.Address = reader.ReadElementContentAsString();
                }
            }

            public class SecurityModeConfigurationElement : ConfigurationElement
            {
                public SecurityMode Mode
                {
                    get;
                    private set;
                }

                protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
                {
                    SecurityMode retVal;

                    // This Enum.TryParse overload is case-sensitive and also accepts numeric
                    // strings. On failure, Mode is left unchanged.
                    if (Enum.TryParse(reader.ReadElementContentAsString(), out retVal))
                    {
                        this.Mode = retVal;
                    }
                }
            }

            public class TrustVersionConfigurationElement : ConfigurationElement
            {
                public ServiceModelSecurity.TrustVersion Version
                {
                    get;
                    private set;
                }

                protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
                {
                    string value = reader.ReadElementContentAsString();

                    // Matching ignores case, so "wstrust13" also selects WSTrust13. Any other
                    // text, including an empty element, sets Version to null.
                    if (string.Equals(value, "WSTrustFeb2005", StringComparison.OrdinalIgnoreCase))
                    {
                        this.Version = ServiceModelSecurity.TrustVersion.WSTrustFeb2005;
                    }
                    else if (string.Equals(value, "WSTrust13", StringComparison.OrdinalIgnoreCase))
                    {
                        this.Version = ServiceModelSecurity.TrustVersion.WSTrust13;
                    }
                    else
                    {
                        // The null is passed unchanged through AdfsElement.TrustVersion to
                        // callers.
                        this.Version = null;
                    }
                }
            }

            public class AppliesToConfigurationElement : ConfigurationElement
            {
                public string AppliesToURL
                {
                    get;
                    private set;
                }

                protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
                {
                    // Stored as raw text, with no check that it forms a URL.
                    this.AppliesToURL = reader.ReadElementContentAsString();
                }
            }
        }     
    }
}
