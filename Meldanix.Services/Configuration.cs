using System;
using System.Collections.Generic;
using System.Configuration;

using Meldanix.Common.Core.Configuration;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// Represents a collection of options that configure the behavior of the
	/// Public API.
	/// </summary>
	public class Configuration : ConfigurationSection
	{
		internal class PoolConfig
		{
			private long _maxSessionPool;
			private long _minSessionPool;
			private Dictionary<string, string> _parameters;
			private ServiceLogin _defaultServiceLogin;

			/// <summary>
			/// Creates a new pool configuration object.
			/// </summary>
			internal PoolConfig()
				: this(0, 25)
			{ }

			private PoolConfig(int minPool, int maxPool)
			{
				_minSessionPool = minPool;
				_maxSessionPool = maxPool;
				_parameters = new Dictionary<string, string>();
				_defaultServiceLogin = new ServiceLogin();
				Set = false;
			}

			/// <summary>
			/// Specifies the maximum number of sessions in the session pool.
			/// </summary>
			public long MaxSessionPool
			{
				get { return _maxSessionPool; }
				set
				{
					if ( _maxSessionPool < _minSessionPool )
					{
						_maxSessionPool = _minSessionPool;
						return;
					}
					_maxSessionPool = value;
				}
			}

			/// <summary>
			/// Specifies the minimum number of sessions that will remain in the
			/// pool, even when not active.
			/// </summary>
			public long MinSessionPool
			{
				get { return _minSessionPool; }
				set {
					if ( _minSessionPool > _maxSessionPool )
					{
						_minSessionPool = _maxSessionPool;
						return;
					}
					_minSessionPool = value;
				}
			}

			public bool Set { get; set; }

			/// <summary>
			/// Gets the list of named parameters that can be associated with
			/// sessions allocated in the pool.
			/// </summary>
			public Dictionary<string, string> Parameters
			{
				get { return _parameters; }
			}

			/// <summary>
			/// Get the default service login for this pool.
			/// </summary>
			public ServiceLogin DefaultServiceLogin
			{
				get { return _defaultServiceLogin; }
			}

			internal class ServiceLogin
			{
				/// <summary>
				/// Gets the username to use when logging into Document Type
				/// Processing, specified in the service element.
				/// </summary>
				internal string Username { get; set; }

				/// <summary>
				/// Gets the password to use when logging into Document Type
				/// Processing, specified in the service element.
				/// </summary>
				internal string Password { get; set; }
			}
		}

		internal class SecurityConfig
		{
			private bool _useQueryContext;

			/// <summary>
			/// Creates a new security configuration object.
			/// </summary>
			internal SecurityConfig()
			{
				_useQueryContext = true;
				FilterExceptions = true;
			}

			/// <summary>
			/// Specifies whether to use a query context for security checks when
			/// a security check is required for a query object.
			/// </summary>
			public bool UseQueryContext
			{
				get { return _useQueryContext; }
				set {
					_useQueryContext = value;
				}
			}

			public bool FilterExceptions { get; set; }
		}

		/// <summary>
		/// Configures session pooling options.
		/// </summary>
		public class poolSettings : ConfigurationElement
		{
			/// <summary>
			/// Specifies the maximum number of sessions in the session pool.
			/// </summary>
			[ConfigurationProperty( "maxSessions", IsRequired = false, DefaultValue = 25L )]
			public long MaxSessions
			{
				get {
					var v = this["maxSessions"];
					if ( v != null )
					{
						long n = 0;
						if ( long.TryParse( v.ToString(), out n ) )
						{
							return n;
						}
					}

					return 0;
				}
				set { this["maxSessions"] = value; }
			}

			/// <summary>
			/// Specifies the minimum number of sessions that will remain in the
			/// pool, even when not active.
			/// </summary>
			[ConfigurationProperty( "minSessions", IsRequired = false, DefaultValue = 0L )]
			public long MinSessions
			{
				get {
					var v = this["minSessions"];
					if ( v != null )
					{
						long n = 0;
						if ( long.TryParse( v.ToString(), out n ) )
						{
							return n;
						}
					}

					return 0;
				}
				set { this["minSessions"] = value; }
			}

			/// <summary>
			/// List of parameters that will be automatically applied to new
			/// sessions in the session pool.
			/// </summary>
			[ConfigurationProperty( "parameters", IsDefaultCollection = true )]
			[ConfigurationCollection( typeof( ParameterConfigElement ), AddItemName = "parameter" )]
			public ParametersCollection Parameters
			{
				get {
					return ( ParametersCollection )this["parameters"];
				}
			}

			/// <summary>
			/// Instead of AutoLogon for your server instance, specify a username
			/// and password for the default processing user.
			/// </summary>
			[ConfigurationProperty( "serviceLogin", IsRequired = false )]
			public ServiceLoginConfigElement ServiceLogin
			{
				get { return this["serviceLogin"] as ServiceLoginConfigElement; }
			}
		}

		/// <summary>
		/// Returns the collection of query parameters defined for the service.
		/// </summary>
		[ConfigurationCollection( typeof( ParameterConfigElement ) )]
		public class ParametersCollection : ConfigurationElementCollection
		{
			/// <summary>
			/// Constructs a new collection.
			/// </summary>
			public ParametersCollection() { }

			/// <summary>
			/// Gets the type of the System.Configuration.ConfigurationElementCollection.
			/// </summary>

			public override ConfigurationElementCollectionType
			CollectionType
			{
				get { return ConfigurationElementCollectionType.AddRemoveClearMap; }
			}

			/// <summary>
			/// Creates a new configuration element, the specific type as defined
			/// in this collection.
			/// </summary>
			/// <returns>Returns a new ConfigurationElement.</returns>
			protected override ConfigurationElement CreateNewElement()
			{
				return new ParameterConfigElement();
			}

			/// <summary>
			/// Returns an element in this collection.
			/// </summary>
			/// <param name="element">Configuration element in this collection to
			/// retrieve.</param>
			/// <returns>Configuration element.</returns>
			protected override Object GetElementKey( ConfigurationElement element )
			{
				return ( ( ParameterConfigElement )element ).Name;
			}

			/// <summary>
			/// Gets a parameter configuration element by index.
			/// </summary>
			public ParameterConfigElement this[int index]
			{
				get { return ( ParameterConfigElement )BaseGet( index ); }
				set {
					if ( BaseGet( index ) != null )
						BaseRemoveAt( index );
					BaseAdd( index, value );
				}
			}

			/// <summary>
			/// Gets a parameter configuration element by name.
			/// </summary>
			public new ParameterConfigElement this[string Name]
			{
				get { return ( ParameterConfigElement )BaseGet( Name ); }
			}

			/// <summary>
			/// Gets the index of the specified configuration element.
			/// </summary>
			/// <param name="url">Configuration element to retrieve.</param>
			/// <returns>Returns the index of the given configuration element.</returns>
			public int IndexOf( ParameterConfigElement url )
			{
				return BaseIndexOf( url );
			}

			/// <summary>
			/// Adds a configuration element to the System.Configuration.ConfigurationElementCollection.
			/// </summary>
			/// <param name="url">Configuration element to add.</param>
			public void Add( ParameterConfigElement url )
			{
				BaseAdd( url );
			}

			/// <summary>
			/// Adds a configuration element to the System.Configuration.ConfigurationElementCollection.
			/// </summary>
			/// <param name="element">Configuration Element to add.</param>
			protected override void BaseAdd( ConfigurationElement element )
			{
				base.BaseAdd( element, false );
			}
		}

		/// <summary>
		/// Configures a parameter to be applied to a service query context.
		/// </summary>
		public class ParameterConfigElement : ConfigurationElement
		{
			/// <summary>
			/// Constructs a custom configuration element containing the name and
			/// value of the argument to the constructor.
			/// </summary>
			/// <param name="name">Name to set.</param>
			/// <param name="value">Value to set.</param>
			public ParameterConfigElement( string name, string value )
			{
				Name = name;
				Value = value;
			}

			/// <summary>
			/// Constructs a custom configuration element containing an empty name
			/// and an empty value.
			/// </summary>
			public ParameterConfigElement()
			{
				Name = "";
				Value = "";
			}

			/// <summary>
			/// Gets and sets the name.
			/// </summary>
			[ConfigurationProperty( "name",
				DefaultValue = "",
				IsRequired = true,
				IsKey = true )]
			public string Name
			{
				get { return ( string )this["name"]; }
				set { this["name"] = value; }
			}

			/// <summary>
			/// Gets and sets the value.
			/// </summary>
			[ConfigurationProperty( "value",
				DefaultValue = "",
				IsRequired = true )]
			public string Value
			{
				get { return ( string )this["value"]; }
				set { this["value"] = value; }
			}
		}


		/// <summary>
		/// Configures the service login used by the session pool.
		/// </summary>
		public class ServiceLoginConfigElement : ConfigurationElement
		{
			/// <summary>
			/// Gets and sets the username to use when logging into Document Type
			/// Processing, specified in the service element.
			/// </summary>
			[ConfigurationProperty( "username",
				DefaultValue = "",
				IsRequired = true )]
			public string Username
			{
				get {
					return SecurityConfigurationSettings.ResolveValue(
						this["username"] as string );
				}
				set { this["username"] = value; }
			}

			/// <summary>
			/// Gets and sets the password to use when logging into Document Type
			/// Processing, specified in the service element.
			/// </summary>
			[ConfigurationProperty( "password",
				DefaultValue = "",
				IsRequired = true )]
			public string Password
			{
				get {
					return SecurityConfigurationSettings.ResolveValue(
						this["password"] as string );
				}
				set { this["password"] = value; }
			}
		}

		/// <summary>
		/// Configures security settings.
		/// </summary>
		public class securitySettings : ConfigurationElement
		{
			/// <summary>
			/// Specifies whether to use a query context for security checks when
			/// a security check is required for a query object.
			/// </summary>
			[ConfigurationProperty( "useQueryContext", IsRequired = true, DefaultValue = false )]
			public bool UseQueryContext
			{
				get {
					var v = this["useQueryContext"];
					if ( v != null )
					{
						bool n = false;
						if ( bool.TryParse( v.ToString(), out n ) )
						{
							return n;
						}
					}

					return false;
				}
				set { this["useQueryContext"] = value; }
			}

			/// <summary>
			/// Specifies whether exceptions are filtered.
			/// </summary>
			[ConfigurationProperty( "filterExceptions", IsRequired = false, DefaultValue = true )]
			public bool FilterExceptions
			{
				get {
					var v = this["filterExceptions"];
					if ( v != null )
					{
						bool n = true;
						if ( bool.TryParse( v.ToString(), out n ) )
						{
							return n;
						}
					}

					return true;
				}
				set { this["filterExceptions"] = value; }
			}
		}

		/// <summary>
		/// Use remoting and do not host a service.
		/// </summary>
		public class Endpoint : ConfigurationElement
		{
			/// <summary>
			/// Specifies whether to use remoting instead of hosting a service.
			/// </summary>
			[ConfigurationProperty( "useRemoting", IsRequired = true, DefaultValue = false )]
			public bool useRemoting
			{
				get {
					var v = this["useRemoting"];
					if ( v != null )
					{
						bool n = false;
						if ( bool.TryParse( v.ToString(), out n ) )
						{
							return n;
						}
					}

					return false;
				}
				set { this["useRemoting"] = value; }
			}
		}

		/// <summary>
		/// Configures session timeout settings.
		/// </summary>
		public class session : ConfigurationElement
		{
			/// <summary>
			/// Enable timeout to prevent unused sessions from dangling in the
			/// server.
			/// </summary>
			[ConfigurationProperty( "enableTimeout", IsRequired = true, DefaultValue = false )]
			public bool enableTimeout
			{
				get {
					var v = this["enableTimeout"];
					if ( v != null )
					{
						bool n = false;
						if ( bool.TryParse( v.ToString(), out n ) )
						{
							return n;
						}
					}

					return false;
				}
				set { this["enableTimeout"] = value; }
			}
		}

		/// <summary>
		/// Configures request validation settings.
		/// </summary>
		public class requestValidation : ConfigurationElement
		{
			/// <summary>
			/// Minimum signature validation version the server will accept.
			/// </summary>
			[ConfigurationProperty( "minVersion",
				IsRequired = true,
				DefaultValue = 0L )]
			public long MinValidationVersion
			{
				get {
					var v = this["minVersion"];
					if ( v != null )
					{
						long n = 0;
						if ( long.TryParse( v.ToString(), out n ) )
						{
							return n;
						}
					}

					return 0;
				}
				set { this["minVersion"] = value; }
			}
		}

		/// <summary>
		/// Configures the Public API server for use.
		/// </summary>
		public class webServerBaseUrl : ConfigurationElement
		{
			/// <summary>
			/// This is the URI to contact the Web Server, i.e.
			/// "http://localhost/PublicAPI40/"
			/// </summary>
			[ConfigurationProperty( "url",
				IsRequired = true,
				DefaultValue = "" )]
			public string url
			{
				get {
					var v = this["url"];
					if ( v != null )
					{
						return v.ToString();
					}

					return string.Empty;
				}
				set { this["url"] = value == null ? value : value.Trim(); }
			}
		}

		/// <summary>
		/// Configures the Public API server for use.
		/// </summary>
		public class applicationServerCallback : ConfigurationElement
		{
			/// <summary>
			/// The URI for the Application Server to contact the Web Server.
			/// </summary>
			[ConfigurationProperty( "url",
				IsRequired = true,
				DefaultValue = "" )]
			public string url
			{
				get {
					var v = this["url"];
					if ( v != null )
					{
						return v.ToString();
					}

					return string.Empty;
				}
				set { this["url"] = value == null ? value : value.Trim(); }
			}
		}

		#region Implementation

		private static Object _lock;
		private static Configuration _defaultConfig;
		private static Configuration _currentConfig;
		private PoolConfig _poolConfig = new PoolConfig();
		private SecurityConfig _securityConfig = new SecurityConfig();
		private SerializationContext _serializationContext = new SerializationContext( SerializationFlags.None );

		/// <summary>
		/// Initializes static data for Configuration class.
		/// </summary>
		static Configuration()
		{
			_lock = new Object();
			_defaultConfig = new Configuration();
		}

		/// <summary>
		/// Constructs the default configuration object.
		/// </summary>
		internal Configuration()
		{
		}

		internal PoolConfig Pool
		{
			get {
				if( !_poolConfig.Set )
				{
					_poolConfig.MaxSessionPool = PoolSettings.MaxSessions;
					_poolConfig.MinSessionPool = PoolSettings.MinSessions;
					foreach( ParameterConfigElement param in PoolSettings.Parameters )
					{
						_poolConfig.Parameters.Add( param.Name, param.Value );
					}
					_poolConfig.DefaultServiceLogin.Username = PoolSettings.ServiceLogin.Username;
					_poolConfig.DefaultServiceLogin.Password = PoolSettings.ServiceLogin.Password;
					_poolConfig.Set = true;
				}

				return _poolConfig;
			}
		}
		internal SecurityConfig Security
		{
			get
			{
				_securityConfig.UseQueryContext = SecuritySettings.UseQueryContext;
				_securityConfig.FilterExceptions = SecuritySettings.FilterExceptions;

				return _securityConfig;
			}
		}

		public bool EnableRemotingEndpoint
		{
			get { return RemotingEndpoint.useRemoting; }
			internal set { RemotingEndpoint.useRemoting = value; }
		}

		internal bool SessionTimeout
		{
			get { return Session.enableTimeout; }
			set { Session.enableTimeout = value; }
		}

		/// <summary>
		/// Serialization settings to be used based on validationVersion, encodingOption, and encodingMethod settings.
		/// </summary>
		public SerializationContext SerializationContext
		{
			get {
				_serializationContext.SetValidation( MinValidationVersion );

				if( Compression )
				{
					_serializationContext.SetSerialization( SerializationTypes.AlternateEncoding );
				}
				if( URLEncode )
				{
					_serializationContext.SetSerialization( SerializationTypes.URLEncode );
				}

				return _serializationContext;
			}
			internal set
			{
			    _serializationContext = value;
            }
		}

		public ValidationVersion MinValidationVersion
		{
			get {
				return ( ValidationVersion )( int )RequestValidation.MinValidationVersion;
			}
			set {
				RequestValidation.MinValidationVersion = ( long )value;
				_serializationContext.SetValidation( value );
			}
		}

		public string ApplicationServerCallbackUrl
		{
			get { return this.ApplicationServerCallbackURL.url; }
			internal set { ApplicationServerCallbackURL.url = value; }
		}

		public string WebServerBaseUrl
		{
			get { return this.WebServerBaseURL.url; }
			internal set { WebServerBaseURL.url = value; }
		}

		/// <summary>
		/// Gets a Configuration object based on the main configuration file.
		/// </summary>
		public static Configuration Config
		{
			get {
				if ( _currentConfig == null )
				{
					lock ( _lock )
					{
						if ( _currentConfig == null )
						{
							_currentConfig = System.Configuration.ConfigurationManager.GetSection( "Meldanix.Services" ) as Configuration;
							if ( _currentConfig == null )
							{
								_currentConfig = _defaultConfig;
							}
						}
					}
				}

				return _currentConfig;
			}
		}

		[ConfigurationProperty( "poolSettings", IsRequired = false, DefaultValue = null )]
		public poolSettings PoolSettings
		{
			get { return ( poolSettings )this["poolSettings"]; }
			set { this["poolSettings"] = value; }
		}

		[ConfigurationProperty( "securitySettings", IsRequired = true, DefaultValue = null )]
		public securitySettings SecuritySettings
		{
			get { return ( securitySettings )this["securitySettings"]; }
			set { this["securitySettings"] = value; }
		}

		/// <summary>
		/// Configuration element to configure an included or
		/// external service for the Service Executive to contact.
		/// </summary>
		[ConfigurationProperty( "Endpoint", IsRequired = true, DefaultValue = null )]
		public Endpoint RemotingEndpoint
		{
            get { return ( Endpoint )this["Endpoint"]; }
            set { this["Endpoint"] = value; }
        }

		/// <summary>
		/// Configuration element to configure session timeout behavior
		/// </summary>
		[ConfigurationProperty("session", IsRequired = true, DefaultValue = null)]
		public session Session
		{
			get { return ( session )this["session"]; }
			set { this["session"] = value; }
		}

		/// <summary>
		/// Configuration element to configure request validation behavior
		/// </summary>
		[ConfigurationProperty("requestValidation", IsRequired = true, DefaultValue = null)]
		public requestValidation RequestValidation
		{
			get { return ( requestValidation )this["requestValidation"]; }
			set { this["requestValidation"] = value; }
		}

		/// <summary>
		/// This is the URI to contact the Web Server, i.e. "http://localhost/PublicAPI40/"
		/// </summary>
		[ConfigurationProperty("webServerBaseUrl", IsRequired = true, DefaultValue = null)]
		public webServerBaseUrl WebServerBaseURL
		{
			get { return ( webServerBaseUrl )this["webServerBaseUrl"]; }
			set { this["webServerBaseUrl"] = value; }
		}

		/// <summary>
		/// The URI for the Application Server to contact the Web Server.
		/// </summary>
		[ConfigurationProperty("applicationServerCallback", IsRequired = true, DefaultValue = null)]
		public applicationServerCallback ApplicationServerCallbackURL
		{
			get { return ( applicationServerCallback )this["applicationServerCallback"]; }
			set { this["applicationServerCallback"] = value; }
		}

		[ConfigurationProperty("compression", IsRequired = false, DefaultValue = true)]
		public bool Compression
		{
			get {
				var v = this["compression"];
				if ( v != null )
				{
					bool n = true;
					if ( bool.TryParse( v.ToString(), out n ) )
					{
						return n;
					}
				}

				return true;
			}
			set { this["compression"] = value; }
		}

		[ConfigurationProperty("urlEncode", IsRequired = false, DefaultValue = true)]
		public bool URLEncode
		{
			get {
				var v = this["urlEncode"];
				if ( v != null )
				{
					bool n = true;
					if ( bool.TryParse( v.ToString(), out n ) )
					{
						return n;
					}
				}

				return true;
			}
			set { this["urlEncode"] = value; }
		}
		#endregion
	}
}
