/*
 * Turns desktop client requests into sessions. Each of the four connect methods builds an
 * AuthenticationProperties from request parameters and hands it to connectAndRespond, which
 * connects through AppServices, marks the session as created by the desktop and writes the session
 * and user fields as output parameters. readLoginModel supplies the token-based starting
 * properties for the two LoginModel methods. readClientProperties adds machine, licence, privilege
 * and client type values. ConnectCoreAuthentication instead mints a one-time token from an
 * existing session whose user name matches the request, while disconnect and SetSOAOwnedSession
 * act on an existing session ID through DesktopSOAUtility.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Desktop
{
	/// <summary>
	/// The desktop programs' connect and disconnect ("desktop\CONNECT", "desktop\disconnect", ...),
	/// as the services client sends them: each connect makes a session through the core's
	/// Session.Connect with the properties the request carries, puts it in the application server's
	/// session store and answers the session and its user; a refused login answers the logon
	/// error that the core's logon handler names.
	/// </summary>
	[ServiceClass(typeof(DesktopServiceProvider), "desktop")]
	internal class DesktopService : ServiceClassBase
	{
		/// <summary>
		/// Every connect method declares the same output list because all of them answer through
		/// connectAndRespond, and a refused login throws before any output parameter is written.
		/// </summary>
		[ServiceMethod("CONNECT")]
		[ServiceParameter("datasource", true)]
		[ServiceParameter("authenticationAgent", false)]
		[ServiceParameter("username", false)]
		[ServiceParameter("password", false)]
		[ServiceParameter("domain", false)]
		[ServiceParameter("passwordEquivalent", false)]
		[ServiceParameter("IdpToken", false)]
		[ServiceParameter("AuthType", false)]
		[ServiceParameter("productType", false)]
		[ServiceParameter("institution", false)]
		[ServiceParameter("license", false)]
		[ServiceParameter("privilege", false)]
		[ServiceParameter("clientComputerName", false)]
		[ServiceParameter("clientMACAddress", false)]
		[ServiceParameter("clientMachineID", false)]
		[ServiceParameter("terminalSessionID", false)]
		[ServiceParameter("clientType", false)]
		[ServiceParameter("sessionId", true, ServiceParameterDirection.Output)]
		[ServiceParameter("changePassword", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("realName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("displayName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("email", true, ServiceParameterDirection.Output)]
		[ServiceParameter("uniqueID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("encryptionAlgorithm", true, ServiceParameterDirection.Output)]
		[ServiceParameter("lastLoginTime", true, ServiceParameterDirection.Output)]
		[ServiceParameter("emergencyOverride", true, ServiceParameterDirection.Output)]
		private void connect()
		{
			// The data source falls back to an empty string. The credential fields fall back to
			// null, so an absent username or password stays null rather than empty.
			var props = new AuthenticationProperties { Datasource = GetRequestProperty("datasource", string.Empty) };
			props.Username = GetRequestProperty("username", (string)null);
			props.Password = GetRequestProperty("password", (string)null);
			props.PasswordEquivalent = GetRequestProperty("passwordEquivalent", (string)null);
			props.IdPToken = GetRequestProperty("IdpToken", (string)null);
			// Only an authenticationAgent of "DOMAIN", in any letter case, switches to NT
			// authentication and reads the domain. Any other value, or none, leaves the default
			// method and never reads the domain parameter.
			if (string.Equals(GetRequestProperty("authenticationAgent", string.Empty), "DOMAIN", StringComparison.OrdinalIgnoreCase))
			{
				props.AuthenticationMethod = Meldanix.Authentication.AuthenticationMethod.NT;
				props.Domain = GetRequestProperty("domain", string.Empty);
			}
			// The institution is read as a nullable long, so a request without one leaves
			// InstitutionID null.
			props.InstitutionID = GetRequestProperty("institution", (long?)null);
			readClientProperties(props);
			connectAndRespond(props);
		}

		[ServiceMethod("ConnectClientAuthenticated")]
		[ServiceParameter("LoginModel", true)]
		[ServiceParameter("PreAuthenticatedUser", false)]
		[ServiceParameter("PreAuthenticatedWorkstation", false)]
		[ServiceParameter("PreAuthenticatedSessionId", false)]
		[ServiceParameter("sessionId", true, ServiceParameterDirection.Output)]
		[ServiceParameter("changePassword", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("realName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("displayName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("email", true, ServiceParameterDirection.Output)]
		[ServiceParameter("uniqueID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("encryptionAlgorithm", true, ServiceParameterDirection.Output)]
		[ServiceParameter("lastLoginTime", true, ServiceParameterDirection.Output)]
		[ServiceParameter("emergencyOverride", true, ServiceParameterDirection.Output)]
		private void connectClientAuthenticated()
		{
			// Starts from the LoginModel's token login and adds the three pre-authenticated IDs,
			// each null when absent; this path reads no client machine, licence or client type
			// parameters.
			AuthenticationProperties props = readLoginModel();
			props.SignedProperties.PreAuthenticatedUser = GetRequestProperty("PreAuthenticatedUser", (long?)null);
			props.SignedProperties.PreAuthenticatedWorkstation = GetRequestProperty("PreAuthenticatedWorkstation", (long?)null);
			props.SignedProperties.PreAuthenticatedSessionId = GetRequestProperty("PreAuthenticatedSessionId", (long?)null);
			connectAndRespond(props);
		}

		/// <summary>
		/// A login that an existing session of the same user vouches for: the existing session gives
		/// a one-time token, which the new session redeems.
		/// </summary>
		[ServiceMethod("ConnectCoreAuthentication")]
		[ServiceParameter("ExistingSessionId", true)]
		[ServiceParameter("username", true)]
		[ServiceParameter("datasource", false)]
		[ServiceParameter("domain", false)]
		[ServiceParameter("institution", false)]
		[ServiceParameter("license", false)]
		[ServiceParameter("privilege", false)]
		[ServiceParameter("clientComputerName", false)]
		[ServiceParameter("clientMACAddress", false)]
		[ServiceParameter("clientMachineID", false)]
		[ServiceParameter("terminalSessionID", false)]
		[ServiceParameter("clientType", false)]
		[ServiceParameter("sessionId", true, ServiceParameterDirection.Output)]
		[ServiceParameter("changePassword", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("realName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("displayName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("email", true, ServiceParameterDirection.Output)]
		[ServiceParameter("uniqueID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("encryptionAlgorithm", true, ServiceParameterDirection.Output)]
		[ServiceParameter("lastLoginTime", true, ServiceParameterDirection.Output)]
		[ServiceParameter("emergencyOverride", true, ServiceParameterDirection.Output)]
		private void connectCoreAuthentication()
		{
			// The session named by ExistingSessionId is looked up first, because its user name,
			// data source and user ID seed the new login.
			Session existing = new AppServices().GetSession(GetRequestProperty("ExistingSessionId", string.Empty));
			// The user names are compared ignoring case, so "JDoe" matches "jdoe"; a mismatch
			// throws an authentication error naming the requested user and the existing data
			// source, before any token is created.
			if (!string.Equals(existing.Username, GetRequestProperty("username", string.Empty), StringComparison.OrdinalIgnoreCase))
			{
				throw new AuthenticationException((long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Authentication),
					GetRequestProperty("username", string.Empty), existing.DataSourceName);
			}
			// The new session takes the existing session's data source, not a datasource parameter
			// from the request.
			var props = new AuthenticationProperties { Datasource = existing.DataSourceName };
			// The one-time token is created for the existing session and carries that session's
			// user number, so the new login can only be for the same user; unlike readLoginModel,
			// AuthenticationMethod is not set here.
			props.Token = new AuthenticationProperties.AccessToken
			{
				UID = CoreAccessTokenManager.CreateToken(existing, CoreAccessTokenProduct.OnBaseClient, CoreAccessTokenType.OneTime),
				Usernum = existing.UserID,
				Product = CoreAccessTokenProduct.OnBaseClient,
				TokenType = CoreAccessTokenType.OneTime
			};
			readClientProperties(props);
			connectAndRespond(props);
		}

		[ServiceMethod("ConnectAccessToken")]
		[ServiceParameter("LoginModel", true)]
		[ServiceParameter("clientComputerName", false)]
		[ServiceParameter("clientMACAddress", false)]
		[ServiceParameter("clientMachineID", false)]
		[ServiceParameter("terminalSessionID", false)]
		[ServiceParameter("clientType", false)]
		[ServiceParameter("sessionId", true, ServiceParameterDirection.Output)]
		[ServiceParameter("changePassword", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("userName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("realName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("displayName", true, ServiceParameterDirection.Output)]
		[ServiceParameter("email", true, ServiceParameterDirection.Output)]
		[ServiceParameter("uniqueID", true, ServiceParameterDirection.Output)]
		[ServiceParameter("encryptionAlgorithm", true, ServiceParameterDirection.Output)]
		[ServiceParameter("lastLoginTime", true, ServiceParameterDirection.Output)]
		[ServiceParameter("emergencyOverride", true, ServiceParameterDirection.Output)]
		private void connectAccessToken()
		{
			// Same token start as ConnectClientAuthenticated, but the client machine, licence and
			// client type values are added instead of pre-authenticated IDs.
			AuthenticationProperties props = readLoginModel();
			readClientProperties(props);
			connectAndRespond(props);
		}

		/// <summary>A session the application server made, taken over by a desktop program.</summary>
		[ServiceMethod("SetSOAOwnedSession")]
		[ServiceParameter("sessionId", true)]
		private void setSOAOwnedSession()
		{
			DesktopSOAUtility.MarkSessionAsOwnedByDesktop(GetRequestProperty("sessionId", string.Empty));
		}

		/// <summary>
		/// Gives up the desktop's hold on the session; the session ends unless the application server
		/// still uses it.
		/// </summary>
		[ServiceMethod("disconnect")]
		[ServiceParameter("sessionId", true)]
		private void disconnect()
		{
			// An absent sessionId falls back to an empty string; the session is looked up before
			// DisconnectDesktop is called.
			string sessionId = GetRequestProperty("sessionId", string.Empty);
			new AppServices().GetSession(sessionId);
			DesktopSOAUtility.DisconnectDesktop(sessionId);
		}

		/// <summary>The token login of the client's TokenLoginModel element.</summary>
		private AuthenticationProperties readLoginModel()
		{
			// The LoginModel element falls back to null when absent, and TokenLoginModel supplies
			// the data source, token, user ID, product and token type read below.
			var model = new TokenLoginModel(GetRequestProperty("LoginModel", (Element)null));
			// The data source goes through Convert.ToString and the user ID through
			// Convert.ToInt64, so the model's values are converted rather than used as they are.
			var props = new AuthenticationProperties { Datasource = Convert.ToString(model.DataSource) };
			props.AuthenticationMethod = Meldanix.Authentication.AuthenticationMethod.AccessToken;
			props.Token = new AuthenticationProperties.AccessToken
			{
				UID = model.Token,
				Usernum = Convert.ToInt64(model.UserId),
				Product = model.Product,
				TokenType = model.TokenType
			};
			return props;
		}

		/// <summary>The client's machine, licence and client type, where the request gives them.</summary>
		private void readClientProperties(AuthenticationProperties props)
		{
			props.SignedProperties.ClientComputerName = GetRequestProperty("clientComputerName", (string)null);
			props.SignedProperties.ClientMACAddress = GetRequestProperty("clientMACAddress", (string)null);
			props.SignedProperties.ClientMachineID = GetRequestProperty("clientMachineID", (string)null);
			// The terminal session ID falls back to 0, not null, when the request omits it.
			props.SignedProperties.TerminalSessionID = GetRequestProperty("terminalSessionID", 0L);
			// "consumeLicense:false" or "licenseType:NAME", NAME a product classification.
			string[] license = GetRequestProperty("license", string.Empty).Split(new[] { ':' }, 2);
			// The classification is only stored when TryParse succeeds, ignoring case, so an
			// unknown name leaves ProductClassificationType as it was.
			AuthenticationProperties.ProductClassificationType classification;
			if (license[0] == "consumeLicense")
			{
				// Convert.ToBoolean accepts "true" or "false" in any letter case, so
				// "consumeLicense:false" sets ConsumeLicense to false; any other text throws a
				// FormatException.
				props.SignedProperties.ConsumeLicense = Convert.ToBoolean(license[1]);
			}
			else if (license[0] == "licenseType" && Enum.TryParse(license[1], true, out classification))
			{
				props.SignedProperties.ProductClassificationType = classification;
			}
			// Only the exact lower-case "client" sets RequiresClientPrivilege; any other value
			// leaves it unchanged.
			if (GetRequestProperty("privilege", string.Empty) == "client")
			{
				props.SignedProperties.RequiresClientPrivilege = true;
			}
			long? clientType = GetRequestProperty("clientType", (long?)null);
			if (clientType != null)
			{
				// The number is cast straight to LoginClientType; when the parameter is absent
				// ClientType keeps its default.
				props.ClientType = (LoginClientType)clientType.Value;
			}
		}

		private void connectAndRespond(AuthenticationProperties props)
		{
			var appServices = new AppServices();
			Session session;
			try
			{
				// Connect returns a session ID, which GetSession resolves to the Session whose
				// user fills the response.
				session = appServices.GetSession(appServices.Connect(props));
			}
			catch (Exception ex)
			{
				// Any exception from connecting or from the lookup goes through
				// LogonExceptionHandler, which gives the message and error ID of the logon error.
				// The rethrown MeldanixException is built from those two values only, not from the
				// original exception.
				var (message, errorId) = CoreUtility.LogonExceptionHandler(ex);
				throw new MeldanixException(message, errorId, 0L);
			}
			// The desktop mark is set only after a successful connect, so a refused login leaves
			// nothing marked.
			DesktopSOAUtility.MarkSessionAsCreatedByDesktop(session.ID);

			User user = session.User;
			SoaResponse.AddParameter("sessionId", session.ID);
			// changePassword is computed from the session through User.IsPasswordExpired, not read
			// from the user object.
			SoaResponse.AddParameter("changePassword", User.IsPasswordExpired(session));
			SoaResponse.AddParameter("userID", user.ID);
			SoaResponse.AddParameter("userName", user.Name);
			SoaResponse.AddParameter("realName", user.RealName);
			SoaResponse.AddParameter("displayName", user.DisplayName);
			SoaResponse.AddParameter("email", user.EmailAddress);
			SoaResponse.AddParameter("uniqueID", user.UniqueID);
			// The encryption algorithm is sent as its numeric value cast to long.
			SoaResponse.AddParameter("encryptionAlgorithm", (long)user.EncryptionAlgorithm);
			// The last login time is sent as an epoch number through DateTimeToEpoch, not as a
			// date value.
			SoaResponse.AddParameter("lastLoginTime", Meldanix.Public.Utility.DateTimeToEpoch(user.LastLoginTime));
			SoaResponse.AddParameter("emergencyOverride", user.EmergencyOverride);
		}
	}
}
