/*
 * Two IAuthenticator implementations hand out sessions and close them again. ArchiveAuthenticator
 * reuses a session named in the token's parameters, or else logs in with a mobile access token, a
 * password or Windows network credentials. Authenticator reuses a named session, logs in with
 * Windows network credentials when the token has a usesso entry, or else borrows from a
 * process-wide pool of password-authenticated sessions. Each instance caches its session after the
 * first Authenticate call, and Close uses _keepAlive and _useSSO to decide whether to disconnect
 * the session, return it to the pool or leave it open.
 */
using System;
using System.ComponentModel.Design;
using System.Security.Authentication;
using Meldanix.Authentication;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Applications.Sharepoint.Services;

namespace Meldanix.Applications.Sharepoint.Services
{
	#region ArchiveAuthenticator
	public class ArchiveAuthenticator : IAuthenticator
	{
		//object should have a static pool
		#region Private Fields
		private Session _session;
		private static Pool<Session> _pool;
		private AuthenticationToken _authToken;
		/// <summary>
		/// Set only on the username/domain branch of Authenticate; Close reads it to choose between
		/// disconnecting the session and releasing it to the pool.
		/// </summary>
		private bool _useSSO;
		#endregion

		#region Construction
		/// <summary>
		/// The token is taken with as, so an argument that is not an AuthenticationToken leaves
		/// _authToken null, and Authenticate then fails on its first parameter lookup.
		/// </summary>
		public ArchiveAuthenticator(object oAuthToken)
		{
			if (_authToken == null)
				_authToken = oAuthToken as AuthenticationToken;
		}
		#endregion

		#region Properties

		private bool UseSingleSignOn
		{
			get { return _useSSO; }
		}

		private Pool<Session> SessionPool
		{
			get { return _pool; }
		}
		#endregion

		#region IAuthenticator Implementation

		/// <summary>
		/// Delegates to the params overload with an empty array; a Type[] converts to object[]
		/// through array covariance.
		/// </summary>
		public object Authenticate()
		{
			Type[] extra = System.Type.EmptyTypes;
			return this.Authenticate(extra);
		}

		/// <summary>
		/// When true, Close leaves the session untouched.
		/// </summary>
		private bool _keepAlive;
		public object Authenticate(params object[] extra)
		{
			// The session is resolved once per instance; later calls return the cached object
			// without reading the token again.
			if (_session == null)
			{
				// Set for every session this method creates, so Close on this class leaves each of
				// those sessions open.
				_keepAlive = true;
				// Parameter priority: sessionGuid first, then sessionId, then a fresh login; only
				// the first matching key is used.
				if (_authToken.Parameters.Values.ContainsKey("sessionGuid") == true)
				{
					Module m = new Module();
					_session = m.GetSession(Convert.ToString(_authToken.Parameters.Values["sessionGuid"]));
				}
				else if (_authToken.Parameters.Values.ContainsKey("sessionId") == true)
				{
					string guid = Convert.ToString(_authToken.Parameters.Values["sessionId"]);
					var service = new AppServices();
					var ds = _authToken.Parameters.Values["datasource"] as string;
					// A missing, non-string or blank datasource (null from the as cast) uses
					// GetSession; any other value is passed to GetStatelessSession with the id.
					_session = String.IsNullOrWhiteSpace(ds)
						? service.GetSession(guid)
						: service.GetStatelessSession(guid, ds);
				}
				else
				{
					//Create new authProps
					AuthenticationProperties authProps = new AuthenticationProperties();
					authProps.Datasource = Configuration.Settings.DataSourceName;

					// A uid parameter selects a mobile login whose access token is built from the
					// un, tt and tp parameters.
					if (_authToken.Parameters.Values.ContainsKey("uid"))
					{
						authProps.AuthenticationMethod = AuthenticationMethod.MobileLogin;
						authProps.Token = new Meldanix.Core.AuthenticationProperties.AccessToken();
						authProps.Token.UID = Convert.ToString(_authToken.Parameters.Values["uid"]);
						authProps.Token.Usernum = Convert.ToInt64(_authToken.Parameters.Values["un"]);
						// Convert.ToUInt16 throws OverflowException for values outside 0 to 65535
						// (for example 70000) before the enum cast.
						authProps.Token.TokenType = (Common.Core.CoreAccessTokenType)Convert.ToUInt16(_authToken.Parameters.Values["tt"]);
						authProps.Token.Product = (Common.Core.CoreAccessTokenProduct)Convert.ToUInt16(_authToken.Parameters.Values["tp"]);
					}
					else
					{
						authProps.Username = _authToken["username"].ToString();
						authProps.Domain = _authToken["domain"].ToString();

						// A null or empty domain means a password service login. Any other domain
						// switches to a Windows network login with no password and BypassTimeout
						// set, and marks the session for disconnect rather than pool release in
						// Close.
						if (String.IsNullOrEmpty(authProps.Domain))
						{
							_useSSO = false;
							authProps.Password = _authToken["password"].ToString();
							authProps.SignedProperties.ServiceLogin = true;
							authProps.AuthenticationMethod = AuthenticationMethod.Password;
						}
						else
						{
							_useSSO = true;
							authProps.Password = null;
							authProps.SignedProperties.BypassTimeout = true;
							authProps.AuthenticationMethod = AuthenticationMethod.WindowsNetwork;
						}
					}

					// connectSession wraps any login failure in AuthenticationException.
					_session = connectSession(authProps);
				}
			}
			return _session;
		}

		public void Close()
		{
			// Sessions flagged _keepAlive, or already closed, are left alone. After closing,
			// _session is set to null, so a second Close does nothing and the next Authenticate
			// logs in again.
			if (_session != null && _keepAlive == false)
			{
				if (UseSingleSignOn)
				{
					var appService = new AppServices();
					appService.Disconnect(_session.ID);
					_session = null;
				}
				else
				{
					SessionPool.Release(_session);
					_session = null;

				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Overwrites any Datasource on props with the configured one, connects to get a session
		/// id, then resolves that id to a Session.
		/// </summary>
		private Session connectSession(AuthenticationProperties props)
		{
			Session session = null;
			try
			{
				props.Datasource = Configuration.Settings.DataSourceName;
				var service = new AppServices();
				var sessionGuid = service.Connect(props);
				session = service.GetSession(sessionGuid);
			}
			catch (Exception e)
			{
				throw new AuthenticationException(e);
			}

			return session;
		}

		private Session GetSession()
		{
			Session session = null;
			AuthenticationProperties props = null;
			try
			{
				props = new AuthenticationProperties();
				props.Username = _authToken["username"].ToString();
				props.Domain = _authToken["domain"].ToString();
				props.AuthenticationMethod = AuthenticationMethod.WindowsNetwork;
				props.Datasource = Configuration.Settings.DataSourceName;
				props.SignedProperties.BypassTimeout = true;

				var service = new AppServices();
				var sessionGuid = service.Connect(props);
				session = service.GetSession(sessionGuid); ;
			}
			catch (Exception e)
			{
				throw new AuthenticationException(e);
			}

			return session;
		}

		#endregion

	}
	#endregion

	#region OldAuthenticator

	#region Authenticator
	public class Authenticator : IAuthenticator
	{
		//object should have a static pool
		#region Private Fields
		private Session _session;
		private static Pool<Session> _pool;
		/// <summary>
		/// The credentials the pool was built with; Authenticate compares each caller's token
		/// against them before it acquires a pooled session.
		/// </summary>
		private static AuthenticationProperties _poolProps;
		private AuthenticationToken _authToken;
		private bool _useSSO;
		#endregion

		#region Construction
		public Authenticator(object oAuthToken)
		{
			if (_authToken == null)
				_authToken = oAuthToken as AuthenticationToken;

			// The pool is built once per process from the first caller's username and password;
			// later callers are served from it only with those same credentials.
			if (_pool == null)
			{
				AuthenticationProperties proto = new AuthenticationProperties();
				proto.Username = _authToken["username"]?.ToString();
				proto.Password = _authToken["password"]?.ToString();
				proto.Datasource = Configuration.Settings.DataSourceName;
				proto.SignedProperties.ServiceLogin = true;
				_poolProps = proto;

				int maxPoolSize = Configuration.Settings.MaxPoolSize;
				int minPoolSize = Configuration.Settings.MinPoolSize;
				_pool = new Pool<Session>(new SessionPoolResourceManager(proto), minPoolSize, maxPoolSize);

				// If Initialize throws, the pool is disposed and _pool is reset to null, so the
				// constructor itself does not fail and the next new instance builds the pool
				// again, replacing _poolProps as well.
				try
				{
					_pool.Initialize();
				}
				catch (Exception)
				{
					_pool.Dispose();
					_pool = null;
				}
			}
		}
		#endregion

		#region Properties

		private bool UseSingleSignOn
		{
			get { return _useSSO; }
		}

		private Pool<Session> SessionPool
		{
			get { return _pool; }
		}
		#endregion

		#region IAuthenticator Implementation

		public object Authenticate()
		{
			Type[] extra = System.Type.EmptyTypes;
			return this.Authenticate(extra);
		}

		private bool _keepAlive;
		public object Authenticate(params object[] extra)
		{
			if (_session == null)
			{
				// A sessionId parameter attaches to an existing session, and _keepAlive makes
				// Close leave it open.
				if (_authToken.Parameters.Values["sessionId"] != null)
				{
					new AppServices().TryGetSession(_authToken.Parameters.Values["sessionId"].ToString(), out _session);
					_keepAlive = true;
				}
				else
				{
					// Any non-null usesso entry, whatever its value, selects a Windows network
					// login; Close later disconnects that session instead of releasing it to the
					// pool.
					if (_authToken["usesso"] != null)
					{
						_useSSO = true;
						_session = GetSession();
						return _session;
					}
					else
					{
						_useSSO = false;
						// The username is compared ordinally ignoring case, and the password
						// exactly: a token of Admin/Pw matches pool credentials admin/Pw, but
						// Admin/pw does not. Two nulls compare equal.
						if (!String.Equals(_authToken["username"]?.ToString(), _poolProps.Username, StringComparison.OrdinalIgnoreCase)
							|| _authToken["password"]?.ToString() != _poolProps.Password)
							throw new AuthenticationException(new UnauthorizedAccessException("The credentials do not match those of the session pool."));
						// Acquire borrows a pooled session, and Close returns it with Release.
						_session = SessionPool.Acquire();
						return _session;
					}
				}
			}
			return _session;
		}

		/// <summary>
		/// Kept-alive sessions stay open, SSO sessions are disconnected, and pooled ones go back to
		/// the pool.
		/// </summary>
		public void Close()
		{
			if(_session!=null && _keepAlive==false)
			{
				if (UseSingleSignOn)
				{
					var appService = new AppServices();
					appService.Disconnect(_session.ID);
					_session = null;
				}
				else
				{
					SessionPool.Release(_session);
					_session = null;

				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Builds a Windows network login from the token's username and domain with BypassTimeout
		/// set, connects, and resolves the returned id; any failure becomes
		/// AuthenticationException.
		/// </summary>
		private Session GetSession()
		{
			Session session = null;
			AuthenticationProperties props = null;
			try
			{
				props = new AuthenticationProperties();
				props.Username = _authToken["username"].ToString();
				props.Domain = _authToken["domain"].ToString();
				props.AuthenticationMethod = AuthenticationMethod.WindowsNetwork;
				props.Datasource = Configuration.Settings.DataSourceName;
				props.SignedProperties.BypassTimeout = true;

				var service = new AppServices();
				var sessionGuid = service.Connect(props);
				session = service.GetSession(sessionGuid); ;
			}
			catch (Exception e)
			{
				throw new AuthenticationException(e);
			}

			return session;
		}

		#endregion

	}

	#endregion

	#region AuthenticationExceptionClass
	public class AuthenticationException : ApplicationException
	{
		#region Construction
		/// <summary>
		/// Takes its message from the inner exception, so e must not be null.
		/// </summary>
		public AuthenticationException(Exception e)
			: base(e.Message, e)
		{ }
		#endregion

	}
	#endregion

	#endregion
}
