using System;
using System.Collections.Generic;
using Meldanix.Authentication;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "Login" requests: the data source's properties and licences before the
	/// login form, then the login itself and the check of a session it already holds.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "Login")]
	public class ClientLoginService : ServiceClassBase
	{
		/// <summary>
		/// The data source's settings that the login page needs (SystemProps, with this server's
		/// version written with commas as the web client compares it), its specified domains and
		/// whether it holds the EDM and Unity integration licences.
		/// </summary>
		[ServiceMethod("GetSystemProperties")]
		[ServiceParameter("Datasource", true, ServiceParameterDirection.In)]
		[ServiceParameter("SystemProps", true, ServiceParameterDirection.Output)]
		[ServiceParameter("SpecifiedDomains", false, ServiceParameterDirection.Output)]
		[ServiceParameter("InstitutionalLicenses", true, ServiceParameterDirection.Output)]
		private void GetSystemProperties()
		{
			string dataSource = GetRequestProperty("Datasource", string.Empty);
			SystemProperties properties = SystemProperties.GetSystemProperties(dataSource);

			var systemProps = new Element("SystemProps");
			systemProps.Properties["CoreVersion"] = typeof(ClientLoginService).Assembly.GetName().Version.ToString(4).Replace('.', ',');
			systemProps.Properties["EnableChallengeLogon"] = properties.ChallengeLogon;
			systemProps.Properties["DomainAuthenticationType"] = properties.AuthenticationMethod.ToString();
			systemProps.Properties["AllowFailoverToInteractiveMode"] = properties.AllowFailoverToInteractiveMode;
			systemProps.Properties["SystemType"] = (long)properties.SystemType;
			systemProps.Properties["promptUserForUnsignedEULA"] = properties.PromptUserForUnsignedEULA;
			systemProps.Properties["InstitutionLevel"] = (long)properties.InstitutionLevel;
			systemProps.Properties["AllowMarkupsWithoutRevisionStamp"] = properties.AllowMarkupsWithoutRevisionStamp;
			systemProps.Properties["PreventLeadingWildcardsInKeywordQueries"] = properties.PreventLeadingWildcardsInKeywordQueries;
			systemProps.Properties["PreventTrailingWildcardsInKeywordQueries"] = properties.PreventTrailingWildcardsInKeywordQueries;
			systemProps.Properties["NoReverseAutofillFilter"] = properties.NoReverseAutofillFilter;
			systemProps.Properties["UseUnicode"] = properties.UseUnicode;
			systemProps.Properties["DatabaseIs64bit"] = properties.Use64BitNumbers;
			SoaResponse.AddParameter("SystemProps", systemProps);

			var domains = new ElementList("SpecifiedDomains");
			foreach (string domain in properties.SpecifiedDomains ?? new List<string>())
			{
				var element = new Element();
				element.Properties["Name"] = domain;
				domains.Add(element);
			}
			SoaResponse.AddParameter("SpecifiedDomains", domains);

			var licenses = new Element("InstitutionalLicenses");
			try
			{
				LicenseManager licenseManager = LicenseManager.GetLicenseManager(dataSource);
				licenses.Properties["HasEDM"] = licenseManager.IsProductLicensed(ServerProductCode.EDM);
				licenses.Properties["HasUnityIntegration"] = licenseManager.IsProductLicensed(ServerProductCode.UnityIntegrationServerControls);
			}
			catch (InvalidLicensingException)
			{
				// A data source whose licences the manager refuses holds neither; the login's web
				// server licence check reports the refusal.
				licenses.Properties["HasEDM"] = false;
				licenses.Properties["HasUnityIntegration"] = false;
			}
			SoaResponse.AddParameter("InstitutionalLicenses", licenses);
		}

		/// <summary>
		/// Whether the data source holds a web server licence (Licensed); the licence manager
		/// decides, and a refusal is no error.
		/// </summary>
		[ServiceMethod("CheckForWebServerLicense")]
		[ServiceParameter("DataSourceName", true, ServiceParameterDirection.In)]
		[ServiceParameter("Licensed", true, ServiceParameterDirection.Output)]
		private void CheckForWebServerLicense()
		{
			LicenseBase license;
			SoaResponse.AddParameter("Licensed", LicenseManager.GetLicenseManager(GetRequestProperty("DataSourceName", string.Empty))
				.TryAcquireServerLicense(ServerProductCode.WebServer, out license));
		}

		/// <summary>
		/// The server licences of RequiredLicenses that the data source cannot give, or all of
		/// LicensesRequireOneOf when it can give none of them, as UnacquiredLicenses.
		/// </summary>
		[ServiceMethod("CheckLicenses")]
		[ServiceParameter("Datasource", true, ServiceParameterDirection.In)]
		[ServiceParameter("RequiredLicenses", false, ServiceParameterDirection.In)]
		[ServiceParameter("LicensesRequireOneOf", false, ServiceParameterDirection.In)]
		[ServiceParameter("UnacquiredLicenses", true, ServiceParameterDirection.Output)]
		private void CheckLicenses()
		{
			LicenseManager licenseManager = LicenseManager.GetLicenseManager(GetRequestProperty("Datasource", string.Empty));
			Func<Element, bool> unacquired = element =>
			{
				LicenseBase license;
				return !licenseManager.TryAcquireServerLicense((ServerProductCode)GetPropertyFromElement(element, "license", 0L), out license);
			};

			var result = new ElementList("UnacquiredLicenses");
			foreach (Element element in GetRequestProperty("RequiredLicenses", new ElementList()))
			{
				if (unacquired(element))
				{
					result.Add(element);
				}
			}
			var oneOf = new List<Element>();
			foreach (Element element in GetRequestProperty("LicensesRequireOneOf", new ElementList()))
			{
				oneOf.Add(element);
			}
			if (oneOf.Count > 0 && oneOf.TrueForAll(e => unacquired(e)))
			{
				oneOf.ForEach(e => result.Add(e));
			}
			SoaResponse.AddParameter("UnacquiredLicenses", result);
		}

		/// <summary>
		/// Logs a user in with the name and password of AuthProps. A failed login answers the
		/// core's own message as ErrorMessage; a good one the session's id and its user's
		/// properties. loginType is the way the login was authenticated.
		/// </summary>
		[ServiceMethod("Authenticate")]
		[ServiceParameter("AuthProps", true, ServiceParameterDirection.In)]
		[ServiceParameter("Properties", false, ServiceParameterDirection.In)]
		[ServiceParameter("isWebClient", false, ServiceParameterDirection.In)]
		[ServiceParameter("OEMType", false, ServiceParameterDirection.In)]
		[ServiceParameter("ClientMachineInfo", false, ServiceParameterDirection.In)]
		[ServiceParameter("loginType", true, ServiceParameterDirection.Output)]
		[ServiceParameter("SessionId", false, ServiceParameterDirection.Output)]
		[ServiceParameter("UserProps", false, ServiceParameterDirection.Output)]
		[ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Output)]
		private void Authenticate()
		{
			Element authProps = GetRequestElement("AuthProps");
			var properties = new AuthenticationProperties
			{
				Datasource = GetPropertyFromElement(authProps, "DataSource", string.Empty),
				Username = GetPropertyFromElement(authProps, "UserName", string.Empty),
				Password = GetPropertyFromElement(authProps, "Password", string.Empty),
				ClientType = Meldanix.Common.Core.LoginClientType.WebClientHtml
			};
			string domain = GetPropertyFromElement(authProps, "DomainName", string.Empty);
			if (!string.IsNullOrEmpty(domain))
			{
				properties.Domain = domain;
			}
			long institution = GetPropertyFromElement(authProps, "InstitutionID", 0L);
			if (institution != 0)
			{
				properties.InstitutionID = institution;
			}

			Session session;
			try
			{
				session = new AppServices().GetSession(new AppServices().Connect(properties));
			}
			catch (Exception ex)
			{
				SoaResponse.AddParameter("loginType", properties.AuthenticationMethod.ToString());
				SoaResponse.AddParameter("ErrorMessage", CoreUtility.LogonExceptionHandler(ex).displayErrorMessage);
				return;
			}

			User user = session.User;
			var userProps = new Element("UserProps");
			userProps.Properties["IsExpired"] = User.IsPasswordExpired(session);
			userProps.Properties["EmergencyOverride"] = user.EmergencyOverride;
			userProps.Properties["timeout"] = user.Timeout;
			userProps.Properties["UserName"] = user.Name;
			userProps.Properties["UserDisplayName"] = user.DisplayName ?? user.Name;
			userProps.Properties["UserEmailAddress"] = user.EmailAddress ?? string.Empty;
			userProps.Properties["UserRealName"] = user.RealName ?? string.Empty;
			userProps.Properties["LastLogin"] = user.LastLoginTime;
			SoaResponse.AddParameter("loginType", session.HowSessionAuthenticated.ToString());
			SoaResponse.AddParameter("SessionId", session.ID);
			SoaResponse.AddParameter("UserProps", userProps);
		}

		/// <summary>
		/// Whether the named core session is still connected to this server (IsValid).
		/// </summary>
		[ServiceMethod("ValidateSessionId")]
		[ServiceParameter("SessionID", true, ServiceParameterDirection.In)]
		[ServiceParameter("IsValid", true, ServiceParameterDirection.Output)]
		private void ValidateSessionId()
		{
			Session session;
			SoaResponse.AddParameter("IsValid", new AppServices().TryGetSession(GetRequestProperty("SessionID", string.Empty), out session));
		}
	}
}
