/*
 * Turns a request's authentication token into a core session and runs batches of service requests
 * under those sessions. CoreServicesAuthenticator gets its session once, either by looking up an
 * existing session ID or by acquiring one from a pool keyed by data source and credentials, and
 * Close afterwards leaves, releases or disconnects it. Dispatcher builds an authentication context
 * for each request of a list, checks that the session exists and is not revoked, can lock on the
 * session while dispatching, and collects the responses with their timing profiles. Static
 * handlers attached to ServicesApplication events time each service invocation and check
 * privileged requests before their handler runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;
using Meldanix;
using Meldanix.Core;
using Meldanix.Common.Core.DataStructures;

namespace Meldanix.Services
{
	/// <summary>
	/// Provides services with a session.
	/// </summary>
	public class CoreServicesAuthenticator : Types.IAuthenticator
	{
		/// <summary>
		/// Its parameter values (sessionId, datasource, username, password, trustedAPI) decide how
		/// the session is obtained; the constructor's cast throws InvalidCastException for any
		/// other object.
		/// </summary>
		private Types.AuthenticationToken _authToken;
		private Session _session;
		/// <summary>
		/// The ID that Close disconnects when the session is neither kept alive nor pooled.
		/// </summary>
		private string _sessionGuid;
		/// <summary>
		/// Set for a session found by its ID; Close then leaves that session open.
		/// </summary>
		private bool _keepAlive;
		/// <summary>
		/// Set for a session acquired from a pool; Close then hands it back to a pool instead of
		/// disconnecting it.
		/// </summary>
		private bool _pooledSession;

		/// <summary>
		/// Constructs the CoreServicesAuthenticator.
		/// </summary>
		public CoreServicesAuthenticator(object authToken)
		{
			_authToken = (Types.AuthenticationToken)authToken;
		}

		private Types.AuthenticationToken Authentication
		{
			get { return _authToken; }
		}

		/// <summary>
		/// Authenticates, either with username/password or with sessionId.
		/// </summary>
		public object Authenticate(params object[] extra)
		{
			if (extra.Length > 0)
			{
				bool keepAlive = (bool)extra[0];
			}

			// The session is obtained only once; later calls return the same object until Close
			// clears it.
			if (_session == null)
			{
				if (Authentication.Parameters.Values.ContainsKey("sessionId"))
				{
					//sessionId
					_sessionGuid = Convert.ToString(Authentication.Parameters.Values["sessionId"]);
					var app = new AppServices();
					var dataSource = Authentication.Parameters.Values["datasource"] as string;
					// Without a data source the session is looked up by its ID alone; with one,
					// the stateless lookup also takes the data source name.
					_session = string.IsNullOrWhiteSpace(dataSource) ? app.GetSession(_sessionGuid) : app.GetStatelessSession(_sessionGuid, dataSource);
					_keepAlive = true;
				}
				else
				{
					//username/password
					string u = (string)Authentication.Parameters.Values["username"];
					string p = (string)Authentication.Parameters.Values["password"];
					string ds = (string)Authentication.Parameters.Values["datasource"];
					string ol = (string)Authentication.Parameters.Values["trustedAPI"];
					// Keys compare ignoring case under the current culture.
					Dictionary<string, string> extraParameters = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
					if (!string.IsNullOrEmpty(ol))
					{
						extraParameters.Add("trustedAPI", ol);
					}
					// The pool is chosen by data source, user name, password and extra parameters,
					// and must be a Pool<Session>, or the cast throws InvalidCastException.
					var pool = AppServices.GetPool(ds, u, p, extraParameters);
					Pool<Session> sessionPool = (Pool<Session>)pool;
					_session = sessionPool.Acquire();
					_pooledSession = true;
				}
			}
			return _session;
		}

		/// <summary>
		/// Authenticates.
		/// </summary>
		public object Authenticate()
		{
			return Authenticate(new object[0]);
		}

		/// <summary>
		/// Closes the authenticated session if it's internal.
		/// </summary>
		public void Close()
		{
			// A kept-alive session stays open and stays in _session, so a later Authenticate
			// returns it again.
			if (_session != null && !_keepAlive)
			{
				if (_pooledSession)
				{
					string u = (string)Authentication.Parameters.Values["username"];
					string p = (string)Authentication.Parameters.Values["password"];
					var pool = AppServices.GetPool((string)Authentication.Parameters.Values["datasource"], u, p);
					Pool<Session> sessionPool = (Pool<Session>)pool;
					sessionPool.Release(_session);
					_session = null;
				}
				else
				{
					// Disconnect by ID, then dispose, then clear, so the next Authenticate obtains
					// a new session.
					new AppServices().Disconnect(_sessionGuid);
					_sessionGuid = string.Empty;
					_session.Dispose();
					_session = null;
				}
			}
		}
	}

	/// <summary>
	/// The fundamental mediator for Saturn Views.
	/// </summary>
	public class Dispatcher
	{
		private bool _lockOnDispatch = true;
		private bool _isLocal;

		/// <summary>
		/// Open profile writers and their message objects, keyed by the number that
		/// BeginSvcMethodInvoke returns and EndSvcMethodInvoke removes.
		/// </summary>
		private static readonly ConcurrentDictionary<long, KeyValuePair<ProfileWriter, MessageObject>> _logWriterMap =
			new ConcurrentDictionary<long, KeyValuePair<ProfileWriter, MessageObject>>();
		/// <summary>
		/// Held weakly per response; dispatchAll moves each profile into the collection of its
		/// batch.
		/// </summary>
		private static readonly WeakDictionary<Types.Response, Types.ServiceProfile> _profilesByResponse =
			new WeakDictionary<Types.Response, Types.ServiceProfile>(default(WeakUsage));
		/// <summary>
		/// Incremented atomically, so the first key is 1 and keys stay distinct across threads;
		/// EndSvcMethodInvoke treats 0 as no key.
		/// </summary>
		private static long _nextLogWriterKey;

		/// <summary>
		/// Attaches the handlers once, when Dispatcher is first used.
		/// </summary>
		static Dispatcher()
		{
			ServicesApplication.PreRequestHandlerExecute += ServicesApplication_PreRequestHandlerExecute;
			ServicesApplication.BeginSvcMethodInvoke += ServicesApplication_BeginSvcMethodInvoke;
			ServicesApplication.EndSvcMethodInvoke += ServicesApplication_EndSvcMethodInvoke;
		}

		internal static object ServicesApplication_BeginSvcMethodInvoke(string serviceRequestPath)
		{
			const string Category = "service";
			long key =                0;
			ProfileWriter profileWriter =
				new ProfileWriter(Category, LogLevel.Information);
			var messageObject =
				new MessageObject(LogLevel.Information, Category, String.Empty);
			messageObject["RequestPath"] = serviceRequestPath;
			messageObject["Direction"] = "In";
			// Timing starts here, before the key is issued.
			profileWriter.Begin(messageObject);
			key = System.Threading.Interlocked.Increment(ref _nextLogWriterKey);
			_logWriterMap.TryAdd(key, new KeyValuePair<ProfileWriter, MessageObject>(profileWriter, messageObject));
			return key;
		}

		internal static void ServicesApplication_EndSvcMethodInvoke(object key, Meldanix.Types.Response response)
		{
			if (key != null && (long)key != 0)
			{
				var keyAsLong = (long)key;
				KeyValuePair<ProfileWriter, MessageObject> keyVauePair;
				_logWriterMap.TryRemove(keyAsLong, out keyVauePair);
				var messageObject = keyVauePair.Value;
				messageObject["Timestamp"] = DateTimeOffset.Now;
				messageObject["Direction"] = "Out";
				keyVauePair.Key.End(messageObject);
				if (response != null)
				{
					// When End leaves no TimeSpan, the profile holds TimeSpan.MinValue.Ticks.
					TimeSpan responseTime = messageObject["TimeSpan"] != null ?
						(TimeSpan)messageObject["TimeSpan"] : TimeSpan.MinValue;
					_profilesByResponse.Add(response, new Types.ServiceProfile(responseTime.Ticks));
				}
			}
		}

		private static void ServicesApplication_PreRequestHandlerExecute(object sender, RequestHandlerExecuteEventArgs e)
		{
			if (e.AuthenticationContext != null)
			{
				// Only requests that the validator marks as needing validation are checked, in the
				// order client privileges, configuration rights, licenses; the first failure
				// throws with the method's name.
				var requestValidator = new PrivilegedRequestValidator(e.Request);
				if (requestValidator.IsValidationRequired)
				{
					// The true argument reaches Authenticate's extra values; a result that is not
					// a Session becomes null here.
					var session = e.AuthenticationContext.Authenticator.Authenticate(true) as Session;
					if (!requestValidator.HasClientPrivileges(session))
					{
						throw new SessionDoesNotHaveRightsException("Cannot execute service method '" + e.Request.Name + "', lacking client privileges.");
					}
					if (!requestValidator.HasConfigurationRights(session))
					{
						throw new SessionDoesNotHaveRightsException("Cannot execute service method '" + e.Request.Name + "', lacking configuration rights.");
					}
					if (!requestValidator.HasProductLicenses(session))
					{
						throw new SessionDoesNotHaveRightsException("Cannot execute service method '" + e.Request.Name + "', lacking license.");
					}
				}
			}
		}

		/// <summary>
		/// The locking mechanism is required for large batches sent via the
		/// all methods (i.e. OpenDoc, CloseDoc, etc.), because some batches
		/// are processed within the same session and the SessionBridge used
		/// to pass the session to the underlying services is per thread.
		/// </summary>
		internal bool LockOnDispatch
		{
			set { _lockOnDispatch = value; }
			private get { return _lockOnDispatch; }
		}

		internal bool IsLocal
		{
			get { return _isLocal; }
			set { _isLocal = value; }
		}

		/// <summary>
		/// Generates a response for the specified request.
		/// </summary>
		internal Types.Response Dispatch(Types.Request request, AuthenticationContext authContext)
		{
			return Handler.HandleRequest(request, authContext, _isLocal);
		}

		public Types.ResponseList DispatchAll(Types.RequestList requestList)
		{
			Types.ServiceProfileCollection serviceProfiles;
			// The profiles are collected and then dropped; callers get the responses only.
			var responses = DispatchAll(requestList, out serviceProfiles);
			return responses;
		}

		/// <summary>
		/// Generates a list of responses from the list of service requests.
		/// </summary>
		public Types.ResponseList DispatchAll(Types.RequestList requestList, out Types.ServiceProfileCollection serviceProfiles)
		{
			var responses = dispatchAll((rl, r) => setupAuthentication(rl, r), requestList, out serviceProfiles);
			return responses;
		}

		/// <summary>
		/// Dispatches using the given authenticator instead of the IServiceLifetimeManager
		/// </summary>
		public Types.ResponseList DispatchAll(Types.IAuthenticator authenticator, Types.RequestList requestList, out Types.ServiceProfileCollection serviceProfiles)
		{
			// The same authenticator serves every request of the list, in a context created with
			// true.
			return dispatchAll((rl, r) => new AuthenticationContext(authenticator, true), requestList, out serviceProfiles);
		}

		private Types.ResponseList dispatchAll(
			Func<Types.RequestList, Types.Request, AuthenticationContext> fnCreateAuthenticationContext,
			Types.RequestList rl, out Types.ServiceProfileCollection serviceProfiles)
		{
			Types.ServiceProfile serviceProfile;
			serviceProfiles = new Types.ServiceProfileCollection();
			Types.ResponseList responses = new Types.ResponseList();

			Types.Request request = null;

			// One cache per batch, destroyed in the finally even when a request throws.
			Cache.Create();
			try
			{
				foreach (Types.Request r in rl)
				{
					request = r;
					AuthenticationContext ctx = fnCreateAuthenticationContext(rl, r);

					Types.Response response;
					// Requests without a context or with a BlankAuthenticator are dispatched with
					// no context and no session check.
					if (requiresAuthentication(ctx))
					{
						Session session = ctx.CheckSession();
						// A missing or revoked session stops the whole batch with a
						// SessionNotFoundException naming the request's full path.
						if (session == null || session.IsRevoked())
						{
							string itemPath = ServiceItemCache.GetFullPath(request.ServiceProvider, request.Name);

							throw new SessionNotFoundException(
								string.Concat("Session not found for request '", itemPath, "'."));
						}
						if (LockOnDispatch)
						{
							// Requests sharing a session run one at a time across threads while
							// LockOnDispatch is set.
							lock (session.SoaLock)
							{
								response = Dispatch(r, ctx);
							}
						}
						else
						{
							response = Dispatch(r, ctx);
						}
					}
					else
					{
						response = Dispatch(r, null);
					}

					// Removing the profile here keeps the weak map from holding it after the
					// response is returned.
					if (_profilesByResponse.TryGetValue(response, out serviceProfile))
					{
						serviceProfiles.Add(serviceProfile);
						_profilesByResponse.Remove(response);
					}

					responses.Add(response);
				}
			}
			catch (SessionNotFoundException se)
			{
				// A missing AAI session is a problem that can be remedied by signing
				// in again. However, the session is crucial to the Dispatcher flow.
				// If we don't have it, there's little we can do.
				responses.Clear();
				// The responses gathered earlier were cleared, so the batch answers with only this
				// error, tied to the GUID of the request that failed.
				Types.Response response =
					Handler.CreateResponseFromException(se, request.Guid);
				responses.Add(response);
			}
			catch (Exception e)
			{
				// Any other exception is logged at Error and rethrown, and the responses gathered
				// so far are not returned.
				ErrorViewerWriter.Write(e, null, LogLevel.Error);
				throw;
			}
			finally
			{
				Cache.Destroy();
			}

			return responses;
		}

		private bool requiresAuthentication(AuthenticationContext authContext)
		{
			return authContext != null && !(authContext.Authenticator is BlankAuthenticator);
		}

		private AuthenticationContext setupAuthentication(Types.RequestList list, Types.Request request)
		{
			// A local dispatch made inside a running service method reuses that method's
			// authenticator; if it has none, the request runs unauthenticated.
			if (_isLocal &&  ServiceMethodContext.Current != null)
			{
				if (ServiceMethodContext.Current.Authenticator == null)
				{
					return null;
				}
				else
				{
					return new AuthenticationContext(ServiceMethodContext.Current.Authenticator, true);
				}
			}

			string sp = null;
			Types.AuthenticationToken at = null;

			if (request == null)
			{
				// With no request, the list's provider and token are used.
				sp = list.ServiceProvider;
				at = list.Authentication;
			}
			else
			{
				sp = request.ServiceProvider;
				at = request.Authentication;
				if (at == null)
				{
					// The token falls back to the list's, but the provider stays the request's
					// own, so a request without one throws below.
					at = list.Authentication;
				}
			}

			if (at != null)
			{
				if (sp == null)
				{
					throw new ArgumentException("Authentication requires service provider.");
				}
				// Handler builds the authenticator for this provider and token; the context is
				// created with false.
				return new AuthenticationContext(Handler.Authenticate(sp, at), false);
			}
			// With no token at all, the request is dispatched without a context.
			return null;
		}
	}
}
