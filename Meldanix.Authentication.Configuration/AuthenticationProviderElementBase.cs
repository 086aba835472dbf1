using System;
using System.Configuration;
using Meldanix.Authentication.Configuration.Polymorphic;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Configuration element for authentication methods
    /// </summary>
    public class AuthenticationProviderElementBase : PolymorphicConfigurationElementBase, IAuthenticationProvider
    {
        private const string stripDomainFromUsername = "stripDomainFromUsername";
        private const string usergroupSyncMethod = "usergroupSyncMethod";
        private const string settings = "settings";
        private const string directoryServiceAttribute = "directoryServiceAttribute";
        private const string customDirectoryServiceAttribute = "customDirectoryServiceAttribute";
        private const string usernameClaimType = "usernameClaimType";
        private const string roleClaimType = "roleClaimType";
        private const string emailClaimType = "emailClaimType";
        private const string realnameClaimType = "realnameClaimType";
        private const string domainOverride = "domainOverride";

        /// <summary>
        /// Constructor.
        /// </summary>
        public AuthenticationProviderElementBase()
        {
            // Fills TypeKey from the subclass's TypeKey attribute, so built-in providers need no
            // typeKey in configuration. The base class itself has none, so TypeKey stays unset for
            // it.
            var typeKeyAttribute = Attribute.GetCustomAttribute(this.GetType(), typeof(TypeKeyAttribute)) as TypeKeyAttribute;
            if (typeKeyAttribute != null)
            {
                this.TypeKey = typeKeyAttribute.TypeKey;
            }
        }

        /// <summary>
        /// The authentication method
        /// </summary>
        [ConfigurationProperty("method", IsRequired = true)]
        public AuthenticationMethod Method
        { 
            get
            {
                return (AuthenticationMethod)this["method"];
            }
            protected set
            {
                this["method"] = value;
            }
        }

        [ConfigurationProperty("typeKey", IsRequired = true)]
        public string TypeKey
        {
            get
            {
                return (string)this["typeKey"];
            }
            protected set
            {
                this["typeKey"] = value;
            }
        }

        /// <summary>
        /// Miscellaneous settings associated with the authentication provider
        /// </summary>
        [ConfigurationProperty(settings, IsRequired = false, IsDefaultCollection = true)]
        public SettingElementCollection Settings
        {
            get
            {
                return (SettingElementCollection)this[settings];
            }
            set
            {
                this[settings] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to strip the domain from a user name resolved via this auth provider.
        /// </summary>
        public bool StripDomainFromUsername
        {
            get
            {
                // These properties are stored as named entries in the settings collection, not as
                // XML attributes. Each entry keeps its value in a "value" attribute, and the
                // default applies when the entry is absent.
                return this.GetSettingAttribute(stripDomainFromUsername, "value", false);
            }
            set
            {
                // bool.ToString() writes "True" or "False", which Convert.ChangeType parses back
                // on read.
                this.SetSettingAttribute(stripDomainFromUsername, "value", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the process for synchronizing users' group membership from a directory
        /// </summary>
        public UserGroupSyncMethod UserGroupSyncMethod
        {
            get
            {
                return this.GetSettingAttribute(usergroupSyncMethod, "value", UserGroupSyncMethod.None);
            }
            set
            {
                // The enum member name is stored, so Enum.Parse can read it back.
                this.SetSettingAttribute(usergroupSyncMethod, "value", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the directory service attribute used to synchronize user group membership.
        /// </summary>
        public DirectoryServiceAttribute DirectoryServiceAttribute
        {
            get
            {
                return this.GetSettingAttribute(directoryServiceAttribute, "value", DirectoryServiceAttribute.SAMAccountName);
            }
            set
            {
                this.SetSettingAttribute(directoryServiceAttribute, "value", value.ToString());
            }
        }

        /// <summary>
        /// Retrieves the DirectoryServiceAttribute when DirectoryServiceAttribute.Custom is used
        /// </summary>
        public string CustomDirectoryServiceAttribute
        {
            get
            {
                return this.GetSettingAttribute(customDirectoryServiceAttribute, "value", string.Empty);
            }
            set
            {
                this.SetSettingAttribute(customDirectoryServiceAttribute, "value", value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the username claim.
        /// </summary>
        public string UserNameClaimType
        {
            get
            {
                return GetSettingAttribute(usernameClaimType, "value", System.Security.Claims.ClaimTypes.Name);
            }
            set
            {
                this.SetSettingAttribute(usernameClaimType, "value", value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the role claim.
        /// </summary>
        public string RoleClaimType
        {
            get
            {
                return GetSettingAttribute(roleClaimType, "value", System.Security.Claims.ClaimTypes.Role);
            }
            set
            {
                this.SetSettingAttribute(roleClaimType, "value", value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the email claim.
        /// </summary>
        public string EmailClaimType
        {
            get
            {
                return GetSettingAttribute(emailClaimType, "value", System.Security.Claims.ClaimTypes.Email);
            }
            set
            {
                this.SetSettingAttribute(emailClaimType, "value", value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the real name claim.
        /// </summary>
        public string RealNameClaimType
        {
            get
            {
                // The fallback claim type is a library-specific URN rather than a standard
                // ClaimTypes value.
                return GetSettingAttribute(realnameClaimType, "value", "urn:meldanix:claimtypes:realname");
            }
            set
            {
                this.SetSettingAttribute(realnameClaimType, "value", value);
            }
        }

        /// <summary>
        /// Gets or sets the domain override for OnBase synchronized users
        /// </summary>
        public string DomainOverride
        {
            get
            {
                return GetSettingAttribute(domainOverride, "value", string.Empty);
            }
            set
            {
                SetSettingAttribute(domainOverride, "value", value);
            }
        }

        protected T GetSettingAttribute<T>(string setting, string attribute, T defaultValue)
            where T : IConvertible
        {
            // A missing settings collection or a missing entry falls back to defaultValue. A
            // present entry whose attribute is unparsable throws instead.
            if (this.Settings == null)
            {
                return defaultValue;
            }

            var se = this.Settings[setting];
            if (se == null)
            {
                return defaultValue;
            }
            
            // Enums go through Enum.Parse by member name, case-sensitively, because
            // Convert.ChangeType cannot produce an enum from a string.
            if (typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), se[attribute]);
            }

            return (T)Convert.ChangeType(se[attribute], typeof(T));
        }

        protected void SetSettingAttribute(string setting, string attrName, string attrValue)
        {
            if (this.Settings == null)
            {
                // The collection is created on first write so that settings can be set on elements
                // built in code.
                this.Settings = new SettingElementCollection();
            }

            if (this.Settings[setting] == null)
            {
                // The entry is added first so the attribute assignment below has a target.
                this.Settings.Add(setting);
            }

            this.Settings[setting][attrName] = attrValue;
        }
    }

    /// <summary>
    /// Defines OnBase Authentication provider
    /// </summary>
    [TypeKey("builtin:onbase")]
    public sealed class OnBaseAuthProviderElement : AuthenticationProviderElementBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OnBaseAuthProviderElement()
        {
            this.Method = AuthenticationMethod.Normal;
        }
    }

    /// <summary>
    /// Defines AutoLogin configuration
    /// </summary>
    [TypeKey("builtin:autologin")]
    public sealed class AutoLoginAuthProviderElement : AuthenticationProviderElementBase
    { 
        /// <summary>
        /// Constructor
        /// </summary>
        public AutoLoginAuthProviderElement()
        {
            this.Method = AuthenticationMethod.DirectoryService;
        }
    }
}
