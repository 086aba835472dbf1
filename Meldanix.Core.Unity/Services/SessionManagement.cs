/*
 * Implements the Session service operations for UnityProvider: opening sessions with a username
 * and password, an OAuth2 access token, NT credentials or SSO, and then serving password, user,
 * cache key and system property queries for an existing session. The four methods that open a new
 * session share one flow. Each checks the Datasource, reads an optional license token and
 * authenticates the optional application identity. It then builds AuthenticationProperties and
 * passes them to setupConnectVerifyLicenseSetupResponse, which connects, verifies licensing and
 * writes SessionID and SystemProperties to the response. Failures in that step are rewritten
 * through CoreUtility.LogonExceptionHandler into a MeldanixException. Every service method that
 * works on an existing session calls ServiceUtility.RequireSession before anything else.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Xml.Serialization;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Core.License;
using Meldanix.Core.Unity.Modules;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Unity;
using Meldanix.Unity.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.WorkView;
using Newtonsoft.Json;
namespace Meldanix.Core.Unity.Services
{
	[ServiceClass(typeof(UnityProvider), "Session")]
	internal class SessionManagement : ServiceClassBase
	{
		/// <summary>
		/// Reads LicenseToken from the request and passes it with the session to
		/// LicenseUtility.VerifyLicenseTokenOrIntegrationLicense; an absent token arrives there as
		/// an empty string rather than null.
		/// </summary>
		private void verifyLicense(Session session)
		{
			string requestProperty = base.GetRequestProperty("LicenseToken", string.Empty);
			LicenseUtility.VerifyLicenseTokenOrIntegrationLicense(session, requestProperty);
		}

		/// <summary>
		/// Returns null when LicenseToken is missing, empty or whitespace. Otherwise it returns the
		/// out value filled by LicenseUtility.VerifyLicenseToken, which the connect methods later
		/// hand on as the custom product code.
		/// </summary>
		private long? verifyLicenseToken()
		{
			string requestProperty = base.GetRequestProperty("LicenseToken", string.Empty);
			long? result = null;
			if (!string.IsNullOrWhiteSpace(requestProperty))
			{
				LicenseUtility.VerifyLicenseToken(requestProperty, out result);
			}
			return result;
		}

		/// <summary>
		/// Shared tail of the connect methods. Classification is written into
		/// props.SignedProperties before AppServices.Connect so the new session is created with it.
		/// With a product code, the session must hold that code's license and the code is recorded
		/// on the session; without one, the Unity integration license is required. A licensing
		/// failure disconnects the freshly created session before rethrowing, so it is not left
		/// open. SessionID and SystemProperties are added only after licensing succeeds.
		/// </summary>
		private void setupConnectVerifyLicenseSetupResponse(AuthenticationProperties props, long? customProductCode)
		{
			checkLicenseTypeRequestProperty(props);
			checkCustomProductCode(props, customProductCode);
			props.ClientType = LoginClientType.Unity;
			AppServices appServices = new AppServices();
			string text = appServices.Connect(props);
			Session session = appServices.GetSession(text);
			try
			{
				if (customProductCode != null)
				{
					LicenseUtility.VerifyCustomProductCodeLicense(session, customProductCode.Value);
					LicenseUtility.AddCustomProductCodeToSession(session, customProductCode.Value);
				}
				else
				{
					LicenseUtility.VerifyUnityIntegrationLicense(session);
				}
			}
			catch (InvalidLicensingException ex)
			{
				session.Disconnect();
				throw ex;
			}
			base.SoaResponse.AddParameter("SessionID", text);
			base.SoaResponse.AddParameter("SystemProperties", getSystemProperties(props.Datasource));
		}

		/// <summary>
		/// Maps the optional numeric LicenseType request property onto the product classification;
		/// any value other than Healthcare or Collaboration leaves the classification as it was.
		/// The checked cast throws OverflowException when the long value lies outside int range.
		/// </summary>
		private void checkLicenseTypeRequestProperty(AuthenticationProperties props)
		{
			Meldanix.Unity.LicenseType requestProperty = (Meldanix.Unity.LicenseType)checked((int)base.GetRequestProperty("LicenseType", 0L));
			switch (requestProperty)
			{
			case Meldanix.Unity.LicenseType.Healthcare:
				props.SignedProperties.ProductClassificationType = AuthenticationProperties.ProductClassificationType.Healthcare;
				break;
			case Meldanix.Unity.LicenseType.Collaboration:
				props.SignedProperties.ProductClassificationType = AuthenticationProperties.ProductClassificationType.Collaboration;
				break;
			}
		}

		/// <summary>
		/// Runs after checkLicenseTypeRequestProperty, so a product code of 533 replaces any
		/// Healthcare or Collaboration classification with DisconnectedMode; null or any other code
		/// changes nothing.
		/// </summary>
		private void checkCustomProductCode(AuthenticationProperties props, long? customProductCode)
		{
			if (customProductCode != null && customProductCode.Value == 533L)
			{
				props.SignedProperties.ProductClassificationType = AuthenticationProperties.ProductClassificationType.DisconnectedMode;
			}
		}

		/// <summary>
		/// Unlike the other connect methods, this one requires an existing session and creates
		/// none. It authenticates the optional application identity against the session's
		/// datasource, then verifies the license and returns system properties.
		/// </summary>
		[ServiceMethod("ConnectDisconnectedMode")]
		[ServiceParameter("LicenseToken", false, ServiceParameterDirection.In)]
		[ServiceParameter("ApplicationIdentity", false, ServiceParameterDirection.In)]
		[ServiceParameter("SystemProperties", true, ServiceParameterDirection.Out)]
		private void connectDisconnectedMode()
		{
			ServiceUtility.RequireSession(base.Session);
			string applicationName;
			// The boolean result is ignored; when no usable ApplicationIdentity is sent,
			// applicationName stays null and is passed to Authenticate as null.
			TryParseApplicationIdentityFromRequest(base.SoaRequest, out applicationName);
			new IntegrationModule().GetAuthenticator(base.Session.DataSourceName).Authenticate(applicationName);
			verifyLicenseAndGetSystemProperties();
		}

		/// <summary>
		/// The license check runs before the response is filled, so SystemProperties is added only
		/// once that check has returned.
		/// </summary>
		[ServiceMethod("VerifyLicenseAndGetSystemProperties")]
		[ServiceParameter("LicenseToken", false, ServiceParameterDirection.In)]
		[ServiceParameter("SystemProperties", true, ServiceParameterDirection.Out)]
		private void verifyLicenseAndGetSystemProperties()
		{
			ServiceUtility.RequireSession(base.Session);
			verifyLicense(base.Session);
			base.SoaResponse.AddParameter("SystemProperties", getSystemProperties(base.Session.DataSourceName));
		}

		[ServiceMethod("HasPasswordExpired")]
		[ServiceParameter("PasswordExpired", true, ServiceParameterDirection.Out)]
		private void hasPasswordExpired()
		{
			ServiceUtility.RequireSession(base.Session);
			base.SoaResponse.AddParameter("PasswordExpired", User.IsPasswordExpired(base.Session));
		}

		/// <summary>
		/// Username, Password and PasswordEquivalent are read with an as-cast, so a missing or
		/// non-string value becomes null and is passed on as null.
		/// </summary>
		[ServiceMethodAttribute("Connect")]
		[ServiceParameter("Username", false, ServiceParameterDirection.In)]
		[ServiceParameter("Password", false, ServiceParameterDirection.In)]
		[ServiceParameter("PasswordEquivalent", false, ServiceParameterDirection.In)]
		[ServiceParameter("Datasource", true, ServiceParameterDirection.In)]
		[ServiceParameter("LicenseType", false, ServiceParameterDirection.In)]
		[ServiceParameter("LicenseToken", false, ServiceParameterDirection.In)]
		[ServiceParameter("InstitutionID", false, ServiceParameterDirection.In)]
		[ServiceParameter("ApplicationIdentity", false, ServiceParameterDirection.In)]
		[ServiceParameter("SessionID", true, ServiceParameterDirection.Out)]
		[ServiceParameter("SystemProperties", true, ServiceParameterDirection.Out)]
		private void connect()
		{
			string text = SoaRequest["Username"] as string;
			string text2 = SoaRequest["Password"] as string;
			string text3 = SoaRequest["PasswordEquivalent"] as string;
			string text4 = SoaRequest["Datasource"] as string;
			// Of the connect methods, only this one logs the missing-Datasource error before
			// throwing it.
			if (string.IsNullOrEmpty(text4))
			{
				ArgumentException ex;
				ex = new ArgumentException("Datasource was not specified");
				Meldanix.Logging.ILoggerLegacyExtensions.LogErrorProfile(Meldanix.Logging.Logger.ILogger, ex, null);
				throw ex;
			}
			// The license token, application identity and authenticator run outside the try below,
			// so their exceptions propagate unchanged instead of being rewritten as logon errors.
			long? num = verifyLicenseToken();
			string applicationName;
			TryParseApplicationIdentityFromRequest(base.SoaRequest, out applicationName);
			new IntegrationModule().GetAuthenticator(text4).Authenticate(applicationName);
			AuthenticationProperties authenticationProperties = new AuthenticationProperties();
			authenticationProperties.Datasource = text4;
			authenticationProperties.Username = text;
			authenticationProperties.PasswordEquivalent = text3;
			authenticationProperties.Password = text2;
			// InstitutionID is copied only when the request supplies one; otherwise the property
			// keeps its default.
			long? requestProperty = base.GetRequestProperty("InstitutionID", default(long?));
			if (requestProperty != null)
			{
				authenticationProperties.InstitutionID = new long?(requestProperty.Value);
			}
			try
			{
				setupConnectVerifyLicenseSetupResponse(authenticationProperties, num);
			}
			catch (Exception ex2)
			{
				var logonExceptionHandler = CoreUtility.LogonExceptionHandler(ex2);
				string item = logonExceptionHandler.Item1;
				string errorId = logonExceptionHandler.Item2;
				// Maps SESSION_AUTHENTICATION_FAILED to AUTHENTICATION_INVALID_LOGIN.
				// connectAccessToken does the same, while connectNT and connectSSO pass the error
				// id through unchanged.
				if (errorId == "SESSION_AUTHENTICATION_FAILED")
				{
					errorId = "AUTHENTICATION_INVALID_LOGIN";
				}
				throw new MeldanixException(item, errorId, 0L);
			}
		}

		/// <summary>
		/// Logs in with an OAuth2 access token in place of a username and password; a missing
		/// Datasource throws without being logged.
		/// </summary>
		[ServiceMethodAttribute("ConnectAccessToken")]
		[ServiceParameter("Datasource", true, ServiceParameterDirection.In)]
		[ServiceParameter("AccessToken", true, ServiceParameterDirection.In)]
		[ServiceParameter("LicenseType", false, ServiceParameterDirection.In)]
		[ServiceParameter("ApplicationIdentity", false, ServiceParameterDirection.In)]
		[ServiceParameter("SessionID", true, ServiceParameterDirection.Out)]
		[ServiceParameter("SystemProperties", true, ServiceParameterDirection.Out)]
		private void connectAccessToken()
		{
			string text = SoaRequest["AccessToken"] as string;
			string text2 = SoaRequest["Datasource"] as string;
			if (string.IsNullOrEmpty(text2))
			{
				ArgumentException ex;
				ex = new ArgumentException("Datasource was not specified");
				throw ex;
			}
			long? num = verifyLicenseToken();
			string applicationName;
			TryParseApplicationIdentityFromRequest(base.SoaRequest, out applicationName);
			new IntegrationModule().GetAuthenticator(text2).Authenticate(applicationName);
			AuthenticationProperties props = new AuthenticationProperties
			{
				Datasource = text2,
				OAuth2AccessToken = text
			};
			try
			{
				setupConnectVerifyLicenseSetupResponse(props, num);
			}
			catch (Exception ex2)
			{
				var logonExceptionHandler = CoreUtility.LogonExceptionHandler(ex2);
				string item = logonExceptionHandler.Item1;
				string errorId = logonExceptionHandler.Item2;
				if (errorId == "SESSION_AUTHENTICATION_FAILED")
				{
					errorId = "AUTHENTICATION_INVALID_LOGIN";
				}
				throw new MeldanixException(item, errorId, 0L);
			}
		}

		/// <summary>
		/// Domain, Username and Password default to empty strings when absent, unlike connect,
		/// where missing values become null.
		/// </summary>
		[ServiceMethodAttribute("ConnectNT")]
		[ServiceParameter("Domain", false, ServiceParameterDirection.In)]
		[ServiceParameter("Username", false, ServiceParameterDirection.In)]
		[ServiceParameter("Password", false, ServiceParameterDirection.In)]
		[ServiceParameter("Datasource", true, ServiceParameterDirection.In)]
		[ServiceParameter("LicenseType", false, ServiceParameterDirection.In)]
		[ServiceParameter("LicenseToken", false, ServiceParameterDirection.In)]
		[ServiceParameter("ApplicationIdentity", false, ServiceParameterDirection.In)]
		[ServiceParameter("SessionID", true, ServiceParameterDirection.Out)]
		[ServiceParameter("SystemProperties", true, ServiceParameterDirection.Out)]
		private void connectNT()
		{
			string str = SoaRequest["Datasource"] as string;
			if (string.IsNullOrEmpty(str))
			{
				ArgumentException ex;
				ex = new ArgumentException("Datasource was not specified");
				throw ex;
			}
			long? num = verifyLicenseToken();
			string applicationName;
			TryParseApplicationIdentityFromRequest(base.SoaRequest, out applicationName);
			new IntegrationModule().GetAuthenticator(str).Authenticate(applicationName);
			AuthenticationProperties authenticationProperties = new AuthenticationProperties();
			authenticationProperties.Datasource = str;
			authenticationProperties.AuthenticationMethod = AuthenticationMethod.NT;
			authenticationProperties.Domain = base.GetRequestProperty("Domain", string.Empty);
			authenticationProperties.Username = base.GetRequestProperty("Username", string.Empty);
			authenticationProperties.Password = base.GetRequestProperty("Password", string.Empty);
			try
			{
				setupConnectVerifyLicenseSetupResponse(authenticationProperties, num);
			}
			catch (Exception ex2)
			{
				var logonExceptionHandler = CoreUtility.LogonExceptionHandler(ex2);
				string item = logonExceptionHandler.Item1;
				string errorId = logonExceptionHandler.Item2;
				throw new MeldanixException(item, errorId, 0L);
			}
		}

		/// <summary>
		/// Sends only Datasource and Domain, with no username or password. Datasource is read with
		/// an empty default, so an absent value and an empty value both reach the
		/// ArgumentException.
		/// </summary>
		[ServiceMethodAttribute("ConnectSSO")]
		[ServiceParameter("Datasource", true, ServiceParameterDirection.In)]
		[ServiceParameter("Domain", true, ServiceParameterDirection.In)]
		[ServiceParameter("LicenseType", false, ServiceParameterDirection.In)]
		[ServiceParameter("LicenseToken", false, ServiceParameterDirection.In)]
		[ServiceParameter("ApplicationIdentity", false, ServiceParameterDirection.In)]
		[ServiceParameter("SessionID", true, ServiceParameterDirection.Out)]
		[ServiceParameter("SystemProperties", true, ServiceParameterDirection.Out)]
		private void connectSSO()
		{
			string requestProperty = base.GetRequestProperty("Datasource", string.Empty);
			if (string.IsNullOrEmpty(requestProperty))
			{
				ArgumentException ex;
				ex = new ArgumentException("Datasource was not specified");
				throw ex;
			}
			long? num = verifyLicenseToken();
			string applicationName;
			TryParseApplicationIdentityFromRequest(base.SoaRequest, out applicationName);
			new IntegrationModule().GetAuthenticator(requestProperty).Authenticate(applicationName);
			AuthenticationProperties authenticationProperties = new AuthenticationProperties();
			authenticationProperties.Datasource = requestProperty;
			authenticationProperties.AuthenticationMethod = AuthenticationMethod.SSO;
			authenticationProperties.Domain = base.GetRequestProperty("Domain", string.Empty);
			try
			{
				setupConnectVerifyLicenseSetupResponse(authenticationProperties, num);
			}
			catch (Exception ex2)
			{
				var logonExceptionHandler = CoreUtility.LogonExceptionHandler(ex2);
				string item = logonExceptionHandler.Item1;
				string errorId = logonExceptionHandler.Item2;
				throw new MeldanixException(item, errorId, 0L);
			}
		}

		[ServiceMethod("Ping")]
		[ServiceParameter("result", true, ServiceParameterDirection.Out)]
		private void Ping()
		{
			ServiceUtility.RequireSession(base.Session);
			base.SoaResponse.AddParameter("result", base.Session != null);
		}

		/// <summary>
		/// Ends the caller's own session; the ID comes from base.Session, not from the SessionID
		/// parameter.
		/// </summary>
		[ServiceMethod("Disconnect")]
		[ServiceParameter("SessionID", false, ServiceParameterDirection.In)]
		private void disconnect()
		{
			ServiceUtility.RequireSession(base.Session);
			new AppServices().Disconnect(base.Session.ID);
		}

		/// <summary>
		/// Reloads the user by ID from the datasource for serialization. The user's institution is
		/// nested as an Institution property only when the institution list contains its ID.
		/// </summary>
		[ServiceMethod("GetCurrentUser")]
		[ServiceParameter("CurrentUser", true, ServiceParameterDirection.Out)]
		private void getCurrentUser()
		{
			ServiceUtility.RequireSession(base.Session);
			Element element = UnitySerializer.Serialize(User.FromID(base.Session.DataSourceName, base.Session.User.ID), true);
			Institution institution = Institution.GetInstitutions(base.Session.DataSourceName).Find(base.Session.User.InstitutionID);
			if (institution != null)
			{
				element.SetProperty("Institution", UnitySerializer.Serialize(institution));
			}
			base.SoaResponse.AddParameter("CurrentUser", element);
		}

		/// <summary>
		/// Returns a key of the form ds|&lt;guid&gt;~&lt;user part&gt;. Group IDs are sorted
		/// ascending, so users in the same groups share a key whatever order their list is in; a
		/// user in no groups gets a per-user key. Example: groups 12 and 5 give usergroups|5|12,
		/// and user 40 with no groups gives user|40.
		/// </summary>
		[ServiceMethod("GetStaticCacheKey")]
		[ServiceParameter("CacheKey", true, ServiceParameterDirection.Out)]
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Exceptions are thrown by child methods")]
		public void getStaticCacheKey()
		{
			ServiceUtility.RequireSession(base.Session);
			UserGroupList userGroups = Session.User.GetUserGroups();
			string userCacheKey;
			if (userGroups.HasItems())
			{
				StringBuilder stringBuilder = new StringBuilder("usergroups");
				foreach (UserGroup userGroup in Enumerable.OrderBy<UserGroup, long>(userGroups, (UserGroup ug) => ug.ID))
				{
					stringBuilder.Append("|");
					stringBuilder.Append(userGroup.ID);
				}
				userCacheKey = stringBuilder.ToString();
			}
			else
			{
				userCacheKey = "user|" + Session.User.ID;
			}
			string dbConfigCacheKey;
			lock (_staticLock)
			{
				// The lambda is the factory handed to GetDatasourceCollection for this datasource
				// in UnityAPICacheContext. The static lock serializes these calls across all
				// instances, and the ds part changes whenever a new GUID comes back.
				Guid datasourceCollection = CoreUtility.GetDatasourceCollection<Guid>(Session.DataSourceName, (string ds) => Guid.NewGuid(), CacheKey.UnityAPICacheContext);
				dbConfigCacheKey = ("ds|" + datasourceCollection);
			}
			base.SoaResponse.AddParameter("CacheKey", dbConfigCacheKey + "~" + userCacheKey);
		}

		[ServiceMethod("GetSystemProperties")]
		[ServiceParameter("SystemProperties", true, ServiceParameterDirection.Out)]
		private void getSystemProperties()
		{
			ServiceUtility.RequireSession(base.Session);
			base.SoaResponse.AddParameter("SystemProperties", getSystemProperties(base.Session.DataSourceName));
		}

		/// <summary>
		/// Builds the SystemProperties element used by the connect methods and the property service
		/// methods. SystemType is stored as a long, and the server version as four parts, for
		/// example 1.2.3.4. Three license flags come from the datasource's LicenseManager for
		/// server product codes 107, 13 and 164.
		/// </summary>
		private static Element getSystemProperties(string datasource)
		{
			SystemProperties systemProperties = SystemProperties.GetSystemProperties(datasource);
			Element element = new Element("SystemProperties");
			element.Properties["InstallId"] = systemProperties.InstallId;
			element.Properties["SystemType"] = (long)systemProperties.SystemType;
			element.Properties["ServerVersion"] = ConfigurationInfo.Version.ToString(4);
			element.Properties["UseUnicode"] = systemProperties.UseUnicode;
			LicenseManager licenseManager = LicenseManager.GetLicenseManager(datasource);
			element.Properties["IsUnityServerControlLicensed"] = licenseManager.IsProductLicensed((ServerProductCode)107L);
			element.Properties["IsEDMLicensed"] = licenseManager.IsProductLicensed((ServerProductCode)13L);
			element.Properties["IsApplicationServerGatewayLicensed"] = licenseManager.IsProductLicensed((ServerProductCode)164L);
			element.Properties["Datasource"] = datasource;
			return element;
		}

		/// <summary>
		/// Reads the Name of the optional ApplicationIdentity element. It returns false with name
		/// null when the element is absent or the name is null or empty. Otherwise it trims and
		/// Unicode-normalizes the name, so "  App " becomes "App". A whitespace-only name passes
		/// the empty check, trims to an empty string and is returned with true.
		/// </summary>
		private static bool TryParseApplicationIdentityFromRequest(Request request, out string name)
		{
			name = null;
			if (!request.Parameters.Values.ContainsKey("ApplicationIdentity"))
			{
				return false;
			}
			string text = Convert.ToString(request.Parameters.AccessElement("ApplicationIdentity").Properties["Name"] ?? string.Empty);
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			text = text.Trim().Normalize();
			// The length is checked after trimming: a trimmed length of 255 passes and 256 throws.
			if (text.Length > 255)
			{
				throw new ArgumentException("Name must be less than 255 characters", "ApplicationIdentity");
			}
			name = text;
			return true;
		}

		/// <summary>
		/// Static, so one lock is shared by every instance; it guards the datasource lookup in
		/// getStaticCacheKey.
		/// </summary>
		private static object _staticLock = new object();
	}
}
