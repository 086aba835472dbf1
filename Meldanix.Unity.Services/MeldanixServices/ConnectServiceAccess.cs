/*
 * Builds "Unity" session requests for several ways of logging in: access token, user name and
 * password, disconnected mode, domain, single sign-on and an existing session ID. Each request
 * goes through one shared executor, and the result is wrapped in IntegrationApplicationOptions
 * that carry an authentication token and system properties read from the response. For standard
 * SOAP clients the executor first tries a separate auth endpoint built from the client's URL, and
 * falls back to the client itself if that attempt throws. Most connect methods then require a
 * non-empty SessionID and put it in a fresh token. Disconnected mode and license verification
 * reuse the token they built from the caller's properties.
 */
using Meldanix.Types;
using System;
using System.Collections.Specialized;
using Meldanix.Public;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;
using System.Web;

namespace Meldanix.Unity.Services.MeldanixServices
{
	internal class ConnectServiceAccess : IConnectServiceAccess
	{
		/// <summary>
		/// Wraps the single request in a RequestList and returns only the first item of the
		/// returned list, cast to Response.
		/// </summary>
		public Response ExecuteConnectRequest(Request request, IServiceClient serviceClient, TranslationSettings transSettings)
		{
			RequestList requests = new RequestList
			{
				request
			};
			// Without translation settings the list keeps its own default UI language.
			if (transSettings != null)
			{
				requests.LanguageCodeUI = transSettings.LanguageCode;
			}
			Response response = null;
			bool executedAsSoap = false;
			// A false result from the SOAP attempt means it threw, so the original client gets a
			// second try at the same list at the next step.
			if (serviceClient is IStandardSoapServiceClient)
			{
				executedAsSoap = this.TryExecuteSoapServiceClient((IStandardSoapServiceClient)serviceClient, requests, out response);
			}
			if (!executedAsSoap)
			{
				response = (serviceClient.Execute(requests)[0] as Response);
			}
			// A response carrying an error is never returned, so callers only parse successful
			// responses.
			if (response.Error != null)
			{
				throw ServiceErrorUtility.CreateGeneralServiceException(response.Error);
			}
			return response;
		}

		/// <summary>
		/// Sends the access token, datasource and license type (as a long); unlike the other
		/// connect methods it sends no license token.
		/// </summary>
		public IApplicationOptions Connect(AccessTokenAuthenticationProperties Properties)
		{
			Request request = new Request
			{
				ServiceProvider = "Unity",
				Name = "Session\\ConnectAccessToken"
			};
			request.AddParameter("AccessToken", Properties.AccessToken);
			request.AddParameter("Datasource", Properties.Datasource);
			request.AddParameter("LicenseType", (long)Properties.LicenseType);
			// ApplicationIdentity is sent only when identity settings are given, and is serialized
			// the same way in every method here.
			if (Properties.IdentitySettings != null)
			{
				IdentitySettingsSerializer applicationIdentityObjectSerializer = new IdentitySettingsSerializer();
				request.AddParameter("ApplicationIdentity", applicationIdentityObjectSerializer.Serialize(Properties.IdentitySettings));
			}
			Response obConnectResponse = this.ExecuteConnectRequest(request, Properties.ServiceClient, Properties.TranslationSettings);
			// The SessionID is required: a null or empty value stops the connect even though the
			// server reported no error.
			string sessionId = (string)obConnectResponse["SessionID"];
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new InvalidOperationException("Unable to obtain session ID when trying to connect.");
			}
			// The returned options authenticate later calls by session ID alone, not by the
			// credentials used here.
			AuthenticationToken authenticationToken = new AuthenticationToken();
			authenticationToken.AddParameter("sessionId", sessionId);
			return (IApplicationOptions)new IntegrationApplicationOptions(Properties.ServiceClient, (IAuthenticationToken)authenticationToken)
			{
				CanDisconnect = Properties.IsDisconnectEnabled,
				IdentitySettings = Properties.IdentitySettings,
				SystemProperties = GetSystemPropertiesFromResponse(obConnectResponse),
                TranslationSettings = Properties.TranslationSettings,
			};
		}

		/// <summary>
		/// Password login. Every field except InstitutionID is added unconditionally, even if null
		/// or empty.
		/// </summary>
		public IApplicationOptions Connect(OnBaseAuthenticationProperties Properties)
		{
			Request request = new Request
			{
				ServiceProvider = "Unity",
				Name = "Session\\Connect"
			};
			request.AddParameter("Username", Properties.Username);
			request.AddParameter("Datasource", Properties.Datasource);
			request.AddParameter("Password", Properties.Password);
			request.AddParameter("LicenseType", (long)Properties.LicenseType);
			request.AddParameter("LicenseToken", Properties.LicenseToken);
			// InstitutionID is sent only when the nullable has a value.
			if (Properties.InstitutionID.HasValue)
			{
				request.AddParameter("InstitutionID", Properties.InstitutionID.Value);
			}
			if (Properties.IdentitySettings != null)
			{
				IdentitySettingsSerializer applicationIdentityObjectSerializer = new IdentitySettingsSerializer();
				request.AddParameter("ApplicationIdentity", applicationIdentityObjectSerializer.Serialize(Properties.IdentitySettings));
			}
			Response obConnectResponse = this.ExecuteConnectRequest(request, Properties.ServiceClient, Properties.TranslationSettings);
			string sessionId = (string)obConnectResponse["SessionID"];
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new InvalidOperationException("Unable to obtain session ID when trying to connect.");
			}
			AuthenticationToken authenticationToken = new AuthenticationToken();
			authenticationToken.AddParameter("sessionId", sessionId);
			return (IApplicationOptions)new IntegrationApplicationOptions(Properties.ServiceClient, (IAuthenticationToken)authenticationToken)
			{
				CanDisconnect = Properties.IsDisconnectEnabled,
				IdentitySettings = Properties.IdentitySettings,
				SystemProperties = GetSystemPropertiesFromResponse(obConnectResponse),
				TranslationSettings = Properties.TranslationSettings,
			};
		}

		/// <summary>
		/// No session is read from the response. The token holds user name, password and
		/// datasource, is attached to the request itself, and is handed unchanged to the returned
		/// options, so later calls present these credentials. No license type is sent.
		/// </summary>
		public IApplicationOptions ConnectDisconnectedMode(OnBaseAuthenticationProperties Properties)
		{
			AuthenticationToken authenticationToken = new AuthenticationToken();
			authenticationToken.AddParameter("username", Properties.Username);
			authenticationToken.AddParameter("password", Properties.Password);
			authenticationToken.AddParameter("datasource", Properties.Datasource);
			Request request = new Request
			{
				ServiceProvider = "Unity",
				Name = "Session\\ConnectDisconnectedMode"
			};
			request.AuthenticationToken = (IAuthenticationToken)authenticationToken;
			request.AddParameter("LicenseToken", Properties.LicenseToken);
			if (Properties.IdentitySettings != null)
			{
				IdentitySettingsSerializer applicationIdentityObjectSerializer = new IdentitySettingsSerializer();
				request.AddParameter("ApplicationIdentity", applicationIdentityObjectSerializer.Serialize(Properties.IdentitySettings));
			}
			Response obConnectResponse = this.ExecuteConnectRequest(request, Properties.ServiceClient, Properties.TranslationSettings);
			return (IApplicationOptions)new IntegrationApplicationOptions(Properties.ServiceClient, (IAuthenticationToken)authenticationToken)
			{
				CanDisconnect = Properties.IsDisconnectEnabled,
				IdentitySettings = Properties.IdentitySettings,
				SystemProperties = GetSystemPropertiesFromResponse(obConnectResponse),
				TranslationSettings = Properties.TranslationSettings,
			};
		}

		/// <summary>
		/// Domain login. Datasource is always sent, but domain, user name and password go through
		/// addParam and are left out when null or empty.
		/// </summary>
		public IApplicationOptions ConnectNT(DomainAuthenticationProperties Properties)
		{
			Request request = new Request
			{
				ServiceProvider = "Unity",
				Name = "Session\\ConnectNT"
			};
			request.AddParameter("Datasource", Properties.Datasource);
			addParam(request, "Domain", Properties.Domain);
			addParam(request, "Username", Properties.Username);
			addParam(request, "Password", Properties.Password);
			request.AddParameter("LicenseType", (long)Properties.LicenseType);
			request.AddParameter("LicenseToken", Properties.LicenseToken);
			if (Properties.IdentitySettings != null)
			{
				IdentitySettingsSerializer applicationIdentityObjectSerializer = new IdentitySettingsSerializer();
				request.AddParameter("ApplicationIdentity", applicationIdentityObjectSerializer.Serialize(Properties.IdentitySettings));
			}
			Response obConnectResponse = this.ExecuteConnectRequest(request, Properties.ServiceClient, Properties.TranslationSettings);
			string sessionId = (string)obConnectResponse["SessionID"];
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new InvalidOperationException("Unable to obtain session ID when trying to connect.");
			}
			AuthenticationToken authenticationToken = new AuthenticationToken();
			authenticationToken.AddParameter("sessionId", sessionId);
			return (IApplicationOptions)new IntegrationApplicationOptions(Properties.ServiceClient, (IAuthenticationToken)authenticationToken)
			{
				CanDisconnect = Properties.IsDisconnectEnabled,
				IdentitySettings = Properties.IdentitySettings,
				SystemProperties = GetSystemPropertiesFromResponse(obConnectResponse),
				TranslationSettings = Properties.TranslationSettings,
			};
		}

		/// <summary>
		/// The domain comes from a separate argument rather than the properties, and is added even
		/// when null or empty.
		/// </summary>
		public IApplicationOptions ConnectSSO(SingleSignOnAuthenticationProperties Properties, string Domain)
		{
			Request request = new Request
			{
				ServiceProvider = "Unity",
				Name = "Session\\ConnectSSO"
			};
			request.AddParameter("Datasource", Properties.Datasource);
			request.AddParameter("LicenseType", (long)Properties.LicenseType);
			request.AddParameter("LicenseToken", Properties.LicenseToken);
			request.AddParameter("Domain", Domain);
			if (Properties.IdentitySettings != null)
			{
				IdentitySettingsSerializer applicationIdentityObjectSerializer = new IdentitySettingsSerializer();
				request.AddParameter("ApplicationIdentity", applicationIdentityObjectSerializer.Serialize(Properties.IdentitySettings));
			}
			Response obConnectResponse = this.ExecuteConnectRequest(request, Properties.ServiceClient, Properties.TranslationSettings);
			string sessionId = (string)obConnectResponse["SessionID"];
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new InvalidOperationException("Unable to obtain session ID when trying to connect.");
			}
			AuthenticationToken authenticationToken = new AuthenticationToken();
			authenticationToken.AddParameter("sessionId", sessionId);
			return (IApplicationOptions)new IntegrationApplicationOptions(Properties.ServiceClient, (IAuthenticationToken)authenticationToken)
			{
				CanDisconnect = Properties.IsDisconnectEnabled,
				IdentitySettings = Properties.IdentitySettings,
				SystemProperties = GetSystemPropertiesFromResponse(obConnectResponse),
				TranslationSettings = Properties.TranslationSettings,
			};
		}

		/// <summary>
		/// Reuses an existing session. The request is authenticated by the given session ID, and
		/// the response is used only for its system properties. Identity settings are neither sent
		/// nor copied to the returned options.
		/// </summary>
		public IApplicationOptions VerifyLicenseAndGetSystemProperties(SessionIDAuthenticationProperties Properties)
		{
			Request request = new Request
			{
				ServiceProvider = "Unity",
				Name = "Session\\VerifyLicenseAndGetSystemProperties"
			};
			AuthenticationToken authenticationToken = new AuthenticationToken();
			authenticationToken.AddParameter("sessionId", Properties.SessionID);
			request.AuthenticationToken = (IAuthenticationToken)authenticationToken;
			addParam(request, "LicenseToken", Properties.LicenseToken);
			Response obConnectResponse = this.ExecuteConnectRequest(request, Properties.ServiceClient, Properties.TranslationSettings);
			// The license token joins the token only after the call has run, so the request was
			// sent with just the session ID in its token, while the returned options carry both.
			authenticationToken.AddParameter("LicenseToken", Properties.LicenseToken);
			return (IApplicationOptions)new IntegrationApplicationOptions(Properties.ServiceClient, (IAuthenticationToken)authenticationToken)
			{
				CanDisconnect = Properties.IsDisconnectEnabled,
				SystemProperties = GetSystemPropertiesFromResponse(obConnectResponse),
				TranslationSettings = Properties.TranslationSettings,
			};
		}

		/// <summary>
		/// Skips null or empty values, so the server sees the parameter as absent rather than
		/// empty.
		/// </summary>
		static void addParam(Request req, string paramName, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				req.AddParameter(paramName, value);
			}
		}

		/// <summary>
		/// Swaps the "service.asmx" part of the URL, matched without regard to case, and everything
		/// after it for the given endpoint, keeping the query. For example, a URL ending in
		/// /app/service.asmx?a=b with endpoint AuthService.asmx becomes one ending in
		/// /app/AuthService.asmx?a=b. A URL with no query ends in a bare "?".
		/// </summary>
		private string CreateNewUrl(string url, string endpoint)
		{
			Uri uri = new Uri(url);
			// If "service.asmx" is absent, IndexOf gives -1 and Substring throws, which
			// TryExecuteSoapServiceClient catches as a failed attempt.
			int endpointIndex = url.IndexOf("service.asmx", StringComparison.InvariantCultureIgnoreCase);
			// A literal "+" is encoded first so that query parsing does not decode it as a space.
			NameValueCollection parsedQuery = HttpUtility.ParseQueryString(uri.Query.Replace("+", HttpUtility.UrlEncode("+")));

			return $"{url.Substring(0, endpointIndex)}{endpoint}?{parsedQuery}";
		}

		/// <summary>
		/// Builds system properties from the SystemProperties element of the response parameters.
		/// </summary>
		private SystemProperties GetSystemPropertiesFromResponse(Response response)
		{
			return SystemProperties.Create((Element)response.Parameters.AccessElement("SystemProperties"));
		}

		/// <summary>
		/// An optimized client is redirected to AuthOptServicePipeline.ashx with a
		/// PublicAPIClientState. Any other SOAP client is redirected to AuthService.asmx with a
		/// StatelessClientState. Both temporary clients reuse the original client's token and
		/// cookie container. Any exception, from URL building through execution, gives false and a
		/// null response.
		/// </summary>
		private bool TryExecuteSoapServiceClient(IStandardSoapServiceClient serviceClient, RequestList requests, out Response response)
		{
			try
			{
				if (serviceClient is IOptimizedStandardSoapServiceClient)
				{
					using (IStandardSoapServiceClient optimizedServiceClient = StandardSoapServiceClientFactory.CreateOptimizedSoapServiceClient(this.CreateNewUrl(serviceClient.URL, "AuthOptServicePipeline.ashx"), new PublicAPIClientState(), serviceClient.OB_Token, serviceClient.CookieContainer))
					{
						response = (optimizedServiceClient.Execute(requests)[0] as Response);
						// Returning inside the using block still disposes the temporary client.
						return true;
					}
				}

				using (IStandardSoapServiceClient authServiceClient = StandardSoapServiceClientFactory.CreateSoapServiceClient(this.CreateNewUrl(serviceClient.URL, "AuthService.asmx"), new StatelessClientState(), serviceClient.OB_Token, serviceClient.CookieContainer))
				{
					response = (authServiceClient.Execute(requests)[0] as Response);
				}

				return true;
			}
			catch (Exception)
			{
				response = null;
				return false;
			}
		}
	}
}
