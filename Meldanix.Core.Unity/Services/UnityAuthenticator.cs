/*
 * Turns a Unity authentication token into a Session. During automation it first tries the session
 * named by the token's sessionId; next, an AccessToken through IDPAuthenticator; and last, the
 * wrapped CoreServicesAuthenticator. The session is resolved on the first successful Authenticate
 * call and returned on every later call. Close releases the query-metering override and the
 * automation context when they exist, then closes the core authenticator.
 */
using System;
using System.Security.Principal;
using Meldanix.Diagnostics;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Core.Unity.Services;
using Meldanix.Common.Core;

namespace Meldanix.Core.Unity.Services
{
	public class UnityAuthenticator : IAuthenticator
	{
		/// <summary>
		/// An automation context is created only when the token carries ClientRuntimeContext; Close
		/// disposes it.
		/// </summary>
		public UnityAuthenticator(AuthenticationToken token)
		{
			_coreAuth = new CoreServicesAuthenticator(token);
			_authToken = token;
			if (_authToken.Parameters.Values.ContainsKey("ClientRuntimeContext"))
			{
				_automationContext = UnityContext.CreateAutomationContext();
			}
		}

		/// <summary>
		/// Passes an empty array, so this overload always ends in the InvalidOperationException
		/// below.
		/// </summary>
		public object Authenticate()
		{
			object[] extra = Type.EmptyTypes;
			return this.Authenticate(extra);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Security", "MA0006:Use String.Equals instead of equality operator", Justification = "Reviewed. Suppression is OK here.")]
		public object Authenticate(params object[] extra)
		{
			// Only a first argument that converts to true is accepted; no argument, or one that
			// converts to false, is rejected as a COM session request.
			if (extra.Length == 0 || !Convert.ToBoolean(extra[0]))
			{
				throw new InvalidOperationException("Cannot request a COM Session from Unity Authenticator");
			}
			if (_session == null)
			{
				Session session = tryGetSessionExecutingUnityScript();
				if (session == null)
				{
					string text = _authToken.Parameters.Values["AccessToken"]?.ToString();
					if (!StringUtils.IsNullOrEmpty(text))
					{
						session = IDPAuthenticator.Authenticate(text);
					}
				}
				if (session == null)
				{
					session = (Session)_coreAuth.Authenticate(extra);
				}
				// Automation sessions skip the integration license check and suspend document
				// query metering until Close. Other sessions must pass VerifyIntegrationLicense
				// before being cached.
				if (UnityContext.IsAutomation)
				{
					_suspendQueryMetering = session.Security.OverrideDocumentQueryMeterChecks();
				}
				else
				{
					LicenseUtility.VerifyIntegrationLicense(session, _authToken);
				}
				_session = session;
			}
			return _session;
		}

		/// <summary>
		/// Returns null outside automation or when the token has no sessionId.
		/// </summary>
		private Session tryGetSessionExecutingUnityScript()
		{
			if (!UnityContext.IsAutomation)
			{
				return null;
			}
			if (_authToken.Parameters.Values.ContainsKey("sessionId"))
			{
				return SessionCache.GetSession(Convert.ToString(_authToken.Parameters.Values["sessionId"]));
			}
			return null;
		}

		public void Close()
		{
			if (_suspendQueryMetering != null)
			{
				_suspendQueryMetering.Dispose();
			}
			if (_automationContext != null)
			{
				_automationContext.Dispose();
			}
			_coreAuth.Close();
		}

		private readonly CoreServicesAuthenticator _coreAuth;

		private IDisposable _suspendQueryMetering;

		private Session _session;

		private readonly AuthenticationToken _authToken;

		private readonly IDisposable _automationContext;
	}
}
