namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Authentication provider.
    /// </summary>
    public class AuthenticationProvider : IAuthenticationProvider
    {
        /// <summary>
        /// Gets or sets the directory service attribute.
        /// </summary>
        public DirectoryServiceAttribute DirectoryServiceAttribute { get; set; }

        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        public AuthenticationMethod Method { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IAuthenticationProvider"/> strip domain from username.
        /// </summary>
        public bool StripDomainFromUsername { get; set; }

        /// <summary>
        /// Gets or sets the synchronization method.
        /// </summary>
        public UserGroupSyncMethod UserGroupSyncMethod { get; set; }

        /// <summary>
        /// Gets the custom directory service attribute.
        /// </summary>
        public string CustomDirectoryServiceAttribute { get; }

        /// <summary>
        /// Gets or sets the type of the username claim.
        /// </summary>
        public string UserNameClaimType { get; set; }

        /// <summary>
        /// Gets or sets the type of the role claim.
        /// </summary>
        public string RoleClaimType { get; set; }

        /// <summary>
        /// Gets or sets the type of the email claim.
        /// </summary>
        public string EmailClaimType { get; set; }

        /// <summary>
        /// Gets or sets the type of the real name claim.
        /// </summary>
        public string RealNameClaimType { get; set; }

        /// <summary>
        /// Gets the domain override
        /// </summary>
        public string DomainOverride { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationProvider"/> class.
        /// </summary>
        public AuthenticationProvider()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationProvider"/> class.
        /// </summary>
        public AuthenticationProvider(IAuthenticationProvider provider)
        {
            // Copies every member of the interface, so this snapshot is detached from the
            // configuration element it came from.
            this.DirectoryServiceAttribute = provider.DirectoryServiceAttribute;
            // This assignment needs the read-only auto-property, and is only allowed because it
            // happens in a constructor.
            this.CustomDirectoryServiceAttribute = provider.CustomDirectoryServiceAttribute;
            this.Method = provider.Method;
            this.Name = provider.Name;
            this.StripDomainFromUsername = provider.StripDomainFromUsername;
            this.UserGroupSyncMethod = provider.UserGroupSyncMethod;
            this.UserNameClaimType = provider.UserNameClaimType;
            this.RoleClaimType = provider.RoleClaimType;
            this.EmailClaimType = provider.EmailClaimType;
            this.RealNameClaimType = provider.RealNameClaimType;
            this.DomainOverride = provider.DomainOverride;
        }
    }

    /// <summary>
    /// Extension of AuthenticationProvider for built-in OnBase Authentication Provider
    /// </summary>
    public class OnBaseAuthenticationProvider : AuthenticationProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OnBaseAuthenticationProvider"/> class.
        /// </summary>
        public OnBaseAuthenticationProvider()
        {
            this.Method = AuthenticationMethod.Normal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OnBaseAuthenticationProvider"/> class.
        /// </summary>
        public OnBaseAuthenticationProvider(IAuthenticationProvider provider)
            : base(provider)
        {
            // Method is forced after the base copy, so a value copied from the source provider is
            // overridden.
            this.Method = AuthenticationMethod.Normal;
        }
    }

    /// <summary>
    /// Extension of AuthenticationProvider for built-in AutoLogin Authentication Provider
    /// </summary>
    public class AutoLoginAuthenticationProvider : AuthenticationProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoLoginAuthenticationProvider"/> class.
        /// </summary>
        public AutoLoginAuthenticationProvider()
        {
            this.Method = AuthenticationMethod.DirectoryService;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoLoginAuthenticationProvider"/> class.
        /// </summary>
        public AutoLoginAuthenticationProvider(IAuthenticationProvider provider)
            : base(provider)
        {
            // The base copy's Method is overwritten, so this type always reports DirectoryService.
            this.Method = AuthenticationMethod.DirectoryService;
        }
    }
}
