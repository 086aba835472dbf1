using Meldanix.Authentication;

namespace Meldanix.Core.Authentication.AutoLogon
{
    /// <summary>
    /// Provides the context of the login operation as well as the datasource and alternate query attribute.
    /// </summary>
    internal abstract class ExecutionContext
    {
        /// <summary>
        /// Gets the username used in authenticating this user.
        /// </summary>
        public string ForeignUsername { get; private set; }

        /// <summary>
        /// Gets the password for authenticating this user.
        /// </summary>
        public string ForeignPassword { get; private set; }

        /// <summary>
        /// Gets the datasource to be used when retrieving information about the user.
        /// </summary>
        public string Datasource { get; private set; }

        /// <summary>
        /// Gets the domain being used to help in authenticating this user.
        /// </summary>
        public string AuthenticatingDomain { get; private set; }

        /// <summary>
        /// Gets the directory service attribute type.  In the base case of the ActiveDirectory AutoLogon implementation,
        /// this is set to the SAMAccountName attribute of the user object.
        /// </summary>
        public DirectoryServiceAttribute DirectoryServiceAttribute { get; set; }

        /// <summary>
        /// Gets the name of the custom DirectoryServiceAttribute type.
        /// </summary>
        public string CustomDirectoryServiceAttribute
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes this ExecutionContext with the datasource given.  This sets the <seealso cref="AuthenticatingDomain"/> to null.
        /// </summary>
        /// <param name="datasource">The datasource to be used.</param>
        protected virtual void Initialize(string datasource)
        {
            this.Initialize(datasource, null);
        }

        /// <summary>
        /// Initializes this ExecutionContext instance with the given datasource and domain string.
        /// </summary>
        /// <param name="datasource"></param>
        /// <param name="domain"></param>
        protected virtual void Initialize(string datasource, string domain)
        {
            this.Datasource = datasource;
            this.AuthenticatingDomain = domain;
        }

        /// <summary>
        /// Initializes this ExecutionContext instance with the specified AuthenticateProperties.
        /// </summary>
        /// <param name="authProps">The authentication properties used to initialize this execution context.</param>
        protected virtual void Initialize(AuthenticationProperties authProps)
        {
            this.Initialize(authProps.Datasource);
            this.ForeignUsername = authProps.Username;
            this.ForeignPassword = authProps.Password;
            this.AuthenticatingDomain = authProps.Domain;
            this.DirectoryServiceAttribute = authProps.ProviderDetails?.DirectoryServiceAttribute ?? DirectoryServiceAttribute.SAMAccountName;
            this.CustomDirectoryServiceAttribute = authProps.ProviderDetails?.CustomDirectoryServiceAttribute ?? string.Empty;
        }

        /// <summary>
        /// Factory method for creating the ExecutionContext instance.
        /// </summary>
        /// <typeparam name="TContext">The type of the execution context to create.</typeparam>
        /// <param name="datasource">The datasource that this context instance will hold.</param>
        /// <returns>The newly created execution context.</returns>
        public static TContext CreateContext<TContext>(string datasource) where TContext : ExecutionContext, new()
        {
            return CreateContext<TContext>(datasource, null);
        }

        /// <summary>
        /// Factory method for creating the ExecutionContext instance.
        /// </summary>
        /// <typeparam name="TContext">The type of the execution context to create.</typeparam>
        /// <param name="datasource">The datasource to use for the ExecutionContext, which is provided to the context object.</param>
        /// <param name="domain">The domain to associate with this ExecutionContext.</param>
        /// <returns></returns>
        public static TContext CreateContext<TContext>(string datasource, string domain) where TContext : ExecutionContext, new()
        {
            TContext result = new TContext();
            result.Initialize(datasource, domain);
            return result;
        }

        /// <summary>
        /// Factory method for creating the ExecutionContext instance.
        /// </summary>
        /// <typeparam name="TContext">The type of the execution context to create.</typeparam>
        /// <param name="authProps">The properties of the authentication used by this context instance.</param>
        /// <returns></returns>
        public static TContext CreateContext<TContext>(AuthenticationProperties authProps) where TContext : ExecutionContext, new()
        {
            TContext result = new TContext();
            result.Initialize(authProps);
            return result;
        }
    }
}
