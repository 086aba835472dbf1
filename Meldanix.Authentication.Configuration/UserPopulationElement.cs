using Meldanix.Authentication.Configuration.Converters;
using Meldanix.Authentication.Configuration.Polymorphic;
using Meldanix.Authentication.Interfaces;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting;

namespace Meldanix.Authentication.Configuration
{
	/// <summary>
	///   Represents an User Population configuration read from the
	///   Authenfication Configuration Section.
	/// </summary>
	public class UserPopulationElement : ConfigurationElement, IUserStore, IUserPopulation
	{

		/// <summary>
		/// Holds the user store manager created on the first read of UserStoreManager from
		/// UserStoreManagerInfo.
		/// </summary>
		private IUserStoreManager _iUserStoreManager;

		private const string traceLevel = "traceLevel";
		private const string appServer = "appServer";
		private const string dsn = "dsn";
		private const string name = "name";
		private const string errorPage = "errorPage";
		private const string providers = "providers";
		private const string userStoreManager = "userStoreManager";
		private const string usageTerms = "usageTerms";
		private const string apiBase = "apiBase";
		private const string callbackFilter = "callbackFilter";

		/// <summary>
		/// Default IUserStoreManager.
		/// </summary>
		private const string defaultUserStoreManager = "Meldanix.IdentityModel.Server.HttpUserStoreManager, Meldanix.IdentityModel.Server";
        /// <summary>
        /// Gets or sets a value indicating whether this instance is user store manager load successful.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is user store manager load successful; otherwise, <c>false</c>.
        /// </value>
        public bool IsUserStoreManagerLoadSuccessful { get; set; }

        /// <summary>
        ///   Gets or sets the AppServer URL.
        /// </summary>
        /// <value>The Application Server URL.</value>
        [ConfigurationProperty(appServer, IsRequired = true, DefaultValue = "https://{Server}/{AppServer}/Service.asmx")]
		public string AppServer
		{
			get
			{
				var appServerVal = (string)this[appServer];
                int lastSlash = appServerVal.LastIndexOf("/");
                int schemeEnd = appServerVal.IndexOf("//");
                if (lastSlash > schemeEnd + 1 && appServerVal.Substring(lastSlash).Contains("."))
                {
                    throw new ConfigurationErrorsException("user population appserver url ends in a file.");
                }
				return appServerVal;
			}
			// The setter does no check, so a file-style address only fails on the next read.
			set => this[appServer] = value;
		}

		/// <summary>
		/// Gets or sets the API base path.
		/// </summary>
		/// <value>The API base path.</value>
		[ConfigurationProperty(apiBase, IsRequired = false, DefaultValue = "api")]
		public string ApiBase
		{
			get => (string)this[apiBase];
			set => this[apiBase] = value;
		}

		/// <summary>
		/// Gets Usage Terms.
		/// </summary>
		/// <value>Usage Terms to be presented to the user.</value>
		IUsageTerms IUserPopulation.UsageTerms => UsageTerms;

		/// <summary>
		/// An absent usageTerms element still yields an element object, and its IsRequired then
		/// reports false.
		/// </summary>
		[ConfigurationProperty(usageTerms)]
		public UsageTermsConfigurationElement UsageTerms => (UsageTermsConfigurationElement)this[usageTerms];

		/// <summary>
		///   Gets or sets the DataSource to use in Imaging, Teamsite, Lookup URLs or CaseWork, etc.
		/// </summary>
		/// <value>The DataSource.</value>
		[ConfigurationProperty(dsn, IsRequired = true, DefaultValue = "OnBase")]
		public string DataSource
		{
			get => (string)this[dsn];
			set => this[dsn] = value;
		}

		/// <summary>
		///   Gets or sets the name of the user population.
		/// </summary>
		/// <value>The name.</value>
		[ConfigurationProperty(name, IsRequired = true, DefaultValue = "UserPop")]
		public string Name
		{
			get => (string)this[name];
			set => this[name] = value;
		}

		/// <summary>
		///   Gets or sets the URL of a webpage for the web server to redirect to in the event of an authentication error.
		/// </summary>
		/// <value>The Default Error Page</value>
		[ConfigurationProperty(errorPage, IsRequired = false, DefaultValue = "http://www.ErrorPage.com")]
		public string ErrorPage
		{
			get => (string)this[errorPage];
			set => this[errorPage] = value;
		}

		/// <summary>
		///   Gets or sets the authentication providers.
		/// </summary>
		/// <value>The authentication providers.</value>
		[ConfigurationProperty(providers, IsRequired = false)]
		public AuthenticationProviderElementCollection Providers
		{
			// The "as" cast gives null instead of throwing if the stored value is not a provider
			// collection.
			get => this[providers] as AuthenticationProviderElementCollection;
			set => this[providers] = value;
		}

		/// <summary>
		///   Gets authentication providers.
		/// </summary>
		/// <value>The authentication providers.</value>
		IAuthenticationProviderCollection IUserPopulation.Providers => Providers;

		/// <summary>
		/// Splits an assembly-qualified name on commas. The first part is the type, the second the
		/// assembly, and after that come optional version, culture and public key token.
		/// </summary>
		private class TypeInstanceInfo
		{
			/// <summary>
			/// Gets the type name.
			/// </summary>
			public string TypeName { get; private set; }

			/// <summary>
			/// Gets the name of the assembly.
			/// </summary>
			public string AssemblyName { get; private set; }

			/// <summary>
			/// Gets the version.
			/// </summary>
			public string Version { get; private set; }

			/// <summary>
			/// Gets the culture.
			/// </summary>
			public string Culture { get; private set; }

			/// <summary>
			/// Gets the public key token.
			/// </summary>
			public string PublicKeyToken { get; private set; }

			/// <summary>
			/// Initializes a new instance of the <see cref="TypeInstanceInfo"/> class.
			/// </summary>
			/// <param name="instanceInfo">The instance information.</param>
			public TypeInstanceInfo(string instanceInfo)
			{
				// Requires at least one comma, otherwise reading info[1] throws. Parts keep any
				// spaces that surround them.
				var info = instanceInfo.Split(new[] { ',' });
				TypeName = info[0];
				AssemblyName = info[1];
				if (info.Length > 2) { Version = info[2]; }
				if (info.Length > 3) { Culture = info[3]; }
				if (info.Length > 4) { PublicKeyToken = info[4]; }
			}
		}

		/// <summary>
		/// Gets or sets the User Store Manager.
		/// </summary>
		/// <value>
		/// The User Store Manager.
		/// </value>
		public IUserStoreManager UserStoreManager
		{
			get
			{
				// The manager is created only once per element. Activator.CreateInstance gets no
				// constructor arguments here, so the type needs a public parameterless
				// constructor.
				if (_iUserStoreManager == null && !string.IsNullOrEmpty(UserStoreManagerInfo))
				{
					var info = new TypeInstanceInfo(UserStoreManagerInfo);
					try
					{
						ObjectHandle handle = Activator.CreateInstance(info.AssemblyName, info.TypeName);
						var manager = (IUserStoreManager)handle.Unwrap();
						// The manager receives this element, so it can read the population's own
						// settings.
						manager.Initialize(this);
						_iUserStoreManager = manager;

                        IsUserStoreManagerLoadSuccessful = true;
                    }
					catch (Exception e)
					{
						// A failed load is traced and flagged, then the exception is rethrown to
						// the caller.
						Trace.TraceError(e.Message);
                        IsUserStoreManagerLoadSuccessful = false;
                        throw;
					}
				}

				return _iUserStoreManager;
			}
			set
			{
				// Setting records only the type's assembly-qualified name, and null is ignored. An
				// instance the getter already created keeps being returned.
				if (value != null)
				{
					UserStoreManagerInfo = value.GetType().AssemblyQualifiedName;
				}
			}
		}

		/// <summary>
		/// Gets or sets name of the <see cref="IUserStoreManager"/> and the containing Assembly that is used for user management related tasks.
		/// </summary>
		/// <value>
		/// The name of the user store manager.
		/// </value>
		/// <remarks>
		/// This only works for IUserStorageManagers that have a default constructor since the config system needs to create
		/// the object.
		/// </remarks>
		[ConfigurationProperty(userStoreManager, IsRequired = false, DefaultValue = defaultUserStoreManager)]
		public string UserStoreManagerInfo
		{
			get => this[userStoreManager] as string;
			set => this[userStoreManager] = value;
		}

		/// <summary>
		/// Gets or sets the trace level.
		/// </summary>
		/// <value>
		/// The trace level.
		/// </value>
		[ConfigurationProperty(traceLevel, IsRequired = false)]
		public string TraceLevel
		{
			get => (string)this[traceLevel];
			set => this[traceLevel] = value;
		}

		/// <summary>
		/// Gets the callback filter.
		/// </summary>
		[ConfigurationProperty(callbackFilter, IsRequired = false)]
		[ConfigurationCollection(typeof(CallbackFilter))]
		public CallbackFilter CallbackFilter => this[callbackFilter] as CallbackFilter;

		/// <summary>
		/// Gets the callback filter.
		/// </summary>
		ICallbackFilter IUserPopulation.CallbackFilter => CallbackFilter;
	}
}
