using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Caching;
using Meldanix;
using Meldanix.PlatformRuntimeServices;
using Meldanix.Core;
using Meldanix.Core.Data;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// Manages sessions.
	/// </summary>
	public class SessionService : ISessionService
	{
		// this is now a service to manage sessions
		private readonly ISessionStore _sessionStore;

		/// <summary>
		/// Creates a SessionService object, this object can be used to get sessions, creat sessions
		/// with authentication and disable and enable OnBase features.
		/// </summary>
		/// <param name="dataSourceName">The name of the Meldanix.Data datasource.</param>
		/// <exception cref="T:Meldanix.ConfigurationException">
		/// Meldanix.PlatformRuntimeServices.IClock needs to be a valid component id.
		/// <para>Or</para>
		/// DataSourceName cannot be null or empty.
		/// <para>Or</para>
		/// The component does not implement Meldanix.PlatformRuntimeServices.IClock.
		/// <para>Or</para>
		/// DataSourceName does not correspond to any of the currently loaded data sources.
		/// </exception>
		/// <remarks>
		/// This constructor can be used for managing sessions in web applications.
		/// <example>
		/// This code example shows how to use the SessionService.CreateSessionWithAuthentication method.
		/// <code>
		/// 
		/// using System;
		/// using System.Collections.Generic;
		/// using System.Linq;
		/// using System.Text;
		/// using Meldanix;
		/// using Meldanix.Core;
		/// <para/>
		/// namespace CreateSession
		/// {
		///     class Program
		///     {
		///         static void Main(string[] args)
		///         {
		///             string dsn;
		///             string username;
		///             string password;
		///             string sessionID;
		///             
		///             dsn = "ExampleDataSource";
		///             username = "exampleUser";
		///             password = "examplePassword";
		///             sessionID = "1";
		///         
		///             // Creating the session on the SessionService object requires the username and 
		///             // password of the user requiring a new session and an arbitrary sessionID. 
		///             // These must satisfy the requirements of the Login method on the AuthenticationService 
		///             // object.
		///             SessionService service = new SessionService(dsn);
		/// 
		///             Session sess = service.CreateSessionWithAuthentication(username, ref password, sessionID);
		///         }
		///     }
		/// }
		/// </code>
		/// </example>
		/// </remarks>
		public SessionService(string dataSourceName) : this(dataSourceName, new DatabaseClock(dataSourceName))
		{ }

		/// <summary>
		/// Creates a SessionService object, this object can be used to get sessions, create sessions
		/// with authentication, and disable and enable OnBase features.
		/// </summary>
		/// <param name="dataSourceName">The name of the Meldanix.Data datasource.</param>
		/// <param name="clock">Required to determine the date and time of the system.</param>
		/// <exception cref="T:Meldanix.ConfigurationException">
		/// Meldanix.PlatformRuntimeServices.IClock needs to be a valid component id.
		/// <para>Or</para>
		/// DataSourceName cannot be null or empty.
		/// <para>Or</para>
		/// The component does not implement Meldanix.PlatformRuntimeServices.IClock.
		/// <para>Or</para>
		/// DataSourceName does not correspond to any of the currently loaded data sources.
		/// </exception>
		/// <remarks>
		/// This constructor can be used for managing sessions in web applications.
		/// </remarks>
		public SessionService(string dataSourceName, IClock clock)
		{
			// The clock is checked here because the data source name is validated by the store
			// factory, not by this constructor.
			Guard.VerifyArgumentNotNull(clock, "clock");
			// Each service gets its own store from the registry; all later calls delegate to it,
			// so session behavior depends entirely on the registered factory.
			this._sessionStore = SessionDataAccessRegistry.Instance.GetService().Create(dataSourceName, clock);
		}

		/// <summary>
		/// Creates a SessionService object, this object can be used to get sessions, create sessions
		/// with authentication, and disable and enable OnBase features.
		/// </summary>
		/// <param name="sessionStore">Required to create sessions.</param>
		/// <exception cref="T:System.ArgumentNullException">
		/// Thrown if SessionStore is null.
		/// </exception>
		/// <remarks>
		/// This constructor can be used for managing sessions in web applications.
		/// </remarks>
		public SessionService(ISessionStore sessionStore)
		{
			// A null store would only fail later on the first call, so it is rejected up front.
			Guard.VerifyArgumentNotNull(sessionStore, "sessionStore");
			this._sessionStore = sessionStore;
		}


		/// <summary>
		/// Gets an active session by the auth token ID.
		/// </summary>
		/// <param name="authTokenID">Auth token ID.</param>
		/// <returns>OnBase session object.</returns>
		/// <remarks>
		/// 
		/// This method is used to get a session by the auth token id. This can be
		/// used explicitly by developers or can be used by OnBase for authentication
		/// purposes.  When used in conjunction with other APIs in the system, 
		/// sessions can be passed within HTTP or between methods in the core APIs
		/// and can be shared throughout the system.  This has the effect of allowing
		/// applications that have complex transactions or workflows to maintain security
		/// and auditing through out the application. GetSession will return a security
		/// exception if an invalid session is returned.
		/// 
		/// <example>
		/// This code example shows how to use the GetSession method.
		/// <code>
		/// 
		/// using System;
		/// using System.Collections.Generic;
		/// using System.Linq;
		/// using System.Text;
		/// using Meldanix;
		/// using Meldanix.Core;
		/// <para/>
		/// namespace GetSession
		/// {
		///     class Program
		///     {
		///         static void Main(string[] args)
		///         {
		///             string dsn;
		///             string username;
		///             string password;
		///             string sessionID;
		///             string authTokenID;
		///             
		///             dsn = "ExampleDataSource";
		///             username = "exampleUser";
		///             password = "examplePassword";
		///             sessionID = "1";
		///             authTokenID = "2";
		///         
		///             // Creating a session by password. In practice the authTokenID would normally 
		///             // be passed down in an HTTP request to retrieve an active session for the 
		///             // application.
		///             SessionService service = new SessionService(dsn);
		/// 
		///             Session sess = service.CreateSessionWithAuthentication(username, ref password, sessionID);
		///             
		///             // Here is where the authenticationtoken that was generated because of the 
		///             // session being constructed could be read and use to open a session for 
		///             // another program or passed in an HTTP request.
		///             authTokenID = sess.AuthenticationToken.AuthenticationTokenID;
		///             
		///             // This retrieves the session using only the authenticationtokenID that has 
		///             // been read.
		///             Session oldSession = service.GetSession(authTokenID) as Session;
		///         }
		///     }
		/// }
		/// </code>
		/// </example>
		/// </remarks>
		public ISession GetSession(string authTokenID)
		{
			// No check is made on the token here; any validation or security exception comes from
			// the store.
			return _sessionStore.GetSession(authTokenID);
		}



		/// <summary>
		/// Heartbeat pings the session to keep the token active.
		/// </summary>
		/// <param name="authTokenID">The session's auth token ID.</param>
		/// <returns>True if the session is still active, false if it has been removed.</returns>
		/// <remarks>
		/// <example>
		/// This code example shows how to use the GetSession method.
		/// <code>
		/// 
		/// using System;
		/// using System.Collections.Generic;
		/// using System.Linq;
		/// using System.Text;
		/// using Meldanix;
		/// using Meldanix.Core;
		/// <para/>
		/// namespace GetSession
		/// {
		///     class Program
		///     {
		///         static void Main(string[] args)
		///         {
		///             string dsn;
		///             string username;
		///             string password;
		///             string sessionID;
		///             string authTokenID;
		///             
		///             dsn = "ExampleDataSource";
		///             username = "exampleUser";
		///             password = "examplePassword";
		///             sessionID = "1";
		///             authTokenID = "2";
		///         
		///             // Creating a session by password. In practice the authTokenID would normally 
		///             // be passed down in an HTTP request to retrieve an active session for the 
		///             // application.
		///             SessionService service = new SessionService(dsn);
		/// 
		///             Session sess = service.CreateSessionWithAuthentication(username, ref password, sessionID);
		///             
		///             // Here is where the authenticationtoken that was generated because of the 
		///             // session being constructed could be read and use to open a session for 
		///             // another program or passed in an HTTP request.
		///             authTokenID = sess.AuthenticationToken.AuthenticationTokenID;
		///             
		///             // This retrieves the session using only the authenticationtokenID that has 
		///             // been read.
		///             Session oldSession = service.GetSession(authTokenID) as Session;
		///         }
		///     }
		/// }
		/// </code>
		/// </example>
		/// </remarks>

		public bool Heartbeat(string authTokenID)
		{
			// The result reports whether the store still holds the session; a false return means
			// callers should treat the token as gone.
			return _sessionStore.Heartbeat(authTokenID);

		}

		/// <summary>
		/// Removes an active session based on its auth token ID.
		/// </summary>
		/// <param name="authtokenID">The session's auth token ID.</param>
		/// <remarks>
		/// This method can be used to remove a session by the auth token id. Any sessions
		/// removed from the system cannot be shared using HTTP or any methods in the core APIs.
		/// When removing the session, the session manager removes the auth token from the database,
		/// and has the effect of creating an audit log record indicating that the session has ended.
		/// 
		/// <example>
		/// This code example shows how to use the Remove method.
		/// <code>
		/// 
		/// using System;
		/// using System.Collections.Generic;
		/// using System.Linq;
		/// using System.Text;
		/// using Meldanix;
		/// using Meldanix.Core;
		/// <para/>
		/// namespace GetSession
		/// {
		///     class Program
		///     {
		///         static void Main(string[] args)
		///         {
		///             // Setting up the connection and persistent values.
		///             
		///             string dsn = "ExampleDataSource";
		///             string username = "exampleUser";
		///             string password = "examplePassword";
		///             string sessionID = "1";
		///             string authTokenID = "2";
		///         
		///             SessionService service = new SessionService(dsn);
		/// 
		///             // Creating the sessions that will eventually be removed. Normally the 
		///             // authenticationID passed down in HTTP would be used to create the 
		///             // sessions. 
		///             Session sess1 = service.CreateSessionWithAuthentication(username, ref password, sessionID);
		///             Session sess2 = service.CreateSessionWithAuthentication(username, ref password, sessionID);
		///             
		///             authTokenID = sess1.AuthenticationToken.AuthenticationTokenID;
		///
		///             // Removing the session from the SessionService object and from the system, 
		///             // services in the Core API use the SessionService and the the database to track 
		///             // the existance of a session, when the session is removed it no longer exists 
		///             // for network purposes, although an instance of the object can exist in memory 
		///             // as long as the authTokenID is retrieved from the DB it is considered in 
		///             // "network existance," once removed the obejct will still exist in memory but 
		///             // cannot be used to transfer security or sessions between core API methods.
		/// 
		///             service.Remove(authTokenID) ;
		///             
		///             // When using the Remove method, in addition to maintaining the database tables to 
		///             // reflect an appropriate number of auth tokens and active sessions a log event for 
		///             // a normal disconnect is created.
		///         }
		///     }
		/// }
		/// </code>
		/// </example>
		/// </remarks>
		public void Remove(string authtokenID)
		{
			// Removal is delegated as is; the store decides what happens for an unknown or already
			// removed token.
			_sessionStore.Remove(authtokenID);
		}

		/// <summary>
		/// Ends the session.
		/// </summary>
		/// <param name="authTokenID">The session's auth token ID.</param>
		public void CloseSession(string authTokenID)
		{
			((Session)this.GetSession(authTokenID)).Disconnect();
		}
	}





	////<summary>
	////    Handles the session store cache for our web application.
	////</summary>
	internal class SessionStoreCache : ISessionObjectCache
	{
		/// <summary>
		/// One cache per data source, shared by every instance because the dictionary is static, so
		/// tokens from different data sources never mix even if ids collide.
		/// </summary>
		private static readonly ConcurrentDictionary<string, MemoryCache> authtokenCache = new ConcurrentDictionary<string, MemoryCache>();

		// authentication tokens live for 60 seconds.
		private static readonly TimeSpan expiry = TimeSpan.FromSeconds(60);

		/// <summary>
		/// GetOrAdd may run the factory more than once under contention, but only one MemoryCache
		/// is kept per name.
		/// </summary>
		internal MemoryCache getCache(string dataSourceName)
		{
			// The data source name is also used as the MemoryCache name.
			return authtokenCache.GetOrAdd(dataSourceName, (dsn) => new MemoryCache(dsn));
		}

		/// <summary>
		/// Tokens are keyed by their authtokenid, so a later lookup must pass that same id as uid.
		/// </summary>
		public void Add(string dataSourceName, authtoken token)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(token, "token");

			// Absolute expiry: a token is dropped 60 seconds after it was added, whether or not it
			// is read in between, so reads never extend its life.
			var policy = new CacheItemPolicy
			{
				AbsoluteExpiration = DateTimeOffset.UtcNow.Add(expiry)
			};

			// MemoryCache.Add does not replace an existing entry; a second add with the same id
			// keeps the first token and its original expiry.
			getCache(dataSourceName).Add(new System.Runtime.Caching.CacheItem(token.authtokenid, token), policy);
		}

		/// <summary>
		/// Returns null when the id is absent, has expired, or holds something other than an
		/// authtoken.
		/// </summary>
		public authtoken Get(string dataSourceName, string uid)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return getCache(dataSourceName).Get(uid) as authtoken;
		}

		public void Remove(string dataSourceName, string uid)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// Removing an id that is not cached has no effect.
			getCache(dataSourceName).Remove(uid);
		}
	}
}// namespace Meldanix.Core 
