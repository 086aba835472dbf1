/*
 * Connects the document store to a WOPI office server: it loads per-data-source settings into
 * static fields, fetches and caches the server's discovery XML, builds view, edit and download
 * URLs carrying access tokens, verifies RSA proof signatures, decides whether a rendition is
 * editable, and stores files saved through an edit session. Configuration, flags and discovery are
 * shared process-wide, while each instance keeps only its Session for URL building and rendition
 * lookups. InitializeWopiObjects, run by the constructor, must succeed first, because discovery
 * needs the office path and several flags read false until Initialized is set.
 */
using Meldanix;
using Meldanix.Configuration;
using Meldanix.Data;
using Meldanix.Impersonation;
using Meldanix.Logging;
using Meldanix.Security;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.WebBrowser.HtmlObjects;
using Meldanix.Workflow;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Security;
using Meldanix.Core.Services;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Security.Cryptography;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using WopiHost;
using Microsoft.Extensions.Logging;
using Factory = Meldanix.Core.PlatterManagement.Factory;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Wopi
{
    /// <summary>
    /// Instances hold only the Session passed in; every configuration value is static, so once
    /// Initialized is true a new instance costs just that flag check in InitializeWopiObjects.
    /// Static members such as Discovery, getApp and the Store methods can be called without an
    /// instance, but they still depend on that earlier initialization having filled the server
    /// paths.
    /// </summary>
    public class WopiModule : Module
    {
        /// <summary>
        /// Backs WebAppsServer. It is filled from WopiSettings or directly by the session cache
        /// lookup in InitializeWopiObjects, which writes its out value straight into this field;
        /// after NormalizeUrlPaths it ends with '/', so 'hosting/discovery' is appended without a
        /// separator.
        /// </summary>
        private static string _officeServerPath = null;
        /// <summary>
        /// Backs WopiServer and is filled the same way as the office path; NormalizeUrlPaths strips
        /// one trailing '/', and HostPage, IsLegacyWopiServer and the URL formats read it in that
        /// form.
        /// </summary>
        private static string _wopiEndpointPath = null;
        /// <summary>
        /// Last discovery document parsed by ForceDiscovery; it is replaced only once Deserialize
        /// returns, so a failed refresh keeps the previous document.
        /// </summary>
        private static wopidiscovery _discovery = null;
        /// <summary>
        /// Local time of the last discovery load; MinValue makes IsDiscoveryOutdated true before
        /// the first load.
        /// </summary>
        private static DateTime _lastDiscoveryUpdate = DateTime.MinValue;
        /// <summary>
        /// Process-wide flag; set true after a completed or deliberately abandoned setup and reset
        /// to false when setup throws, which lets the next InitializeWopiObjects call try again.
        /// </summary>
        private static bool _initialized = false;
        /// <summary>
        /// Switched on only by the EnableWopi settings flag, and switched off when a path is
        /// missing or discovery fails.
        /// </summary>
        private static bool _wopiEnabled = false;
        private static bool _coauthdisabled = false;
        /// <summary>
        /// Guid.Empty means no customer GUID was configured or it failed to parse; IsStandAloneWOPI
        /// requires a non-empty value, and the value is embedded in ItemVersion strings and in some
        /// URLs.
        /// </summary>
        private static Guid _customerGuid = Guid.Empty;
        private static String _appServerOrigin = null;
        /// <summary>
        /// Per-instance session used by the URL builders, rendition lookups and temporary-cache
        /// reads; static members take a Session argument instead.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Maps the named child properties of a request's 'proof' element onto a
        /// ProofKeyInformation; built once and shared by every VerifyProofData(Session, Request)
        /// call.
        /// </summary>
        private static readonly ElementDeserializer<ProofKeyInformation> proofKeyDeserializer = ElementSerializerFactory.BuildDeserializer<ProofKeyInformation>()
            .SetProperty("ProofKey")
            .SetProperty("ProofKeyOld")
            .SetProperty("TimeStamp")
            .SetProperty("RequestUri")
            .SetProperty("AccessToken")
            .CreateDeserializer();
        /// <summary>
        /// Parses a decoded access_token value of three '|'-separated parts: 'un' plus a decimal
        /// user identity, the token, then flags. The match is not anchored, so it may start
        /// anywhere in the string. For 'un42|abc|xyz' the groups are UserIdentity '42', AccessToken
        /// 'abc' and Flags 'xyz'; '|' lies outside both character classes, which is what keeps the
        /// parts apart.
        /// </summary>
        private static readonly Regex _accessTokenRegex =
            new Regex(@"un(?<UserIdentity>[0-9]+)\|" +
                        @"(?<AccessToken>[a-zA-Z0-9_+-\\\/]+)\|" +
                        @"(?<Flags>[a-zA-Z0-9_+-\\\/]+)",
                        RegexOptions.Compiled);

        /// <summary>
        /// Running Initialize from the constructor means every instance sees the shared static
        /// configuration loaded, or at least attempted, before any URL method runs.
        /// </summary>
        public WopiModule(Session session)
        {
            Initialize(session);
        }

        /// <summary>
        /// Stores the session before initializing, so instance methods can use it even when the
        /// shared setup returns early or fails quietly.
        /// </summary>
        public override void Initialize(Session session)
        {
            _session = session;
            InitializeWopiObjects(_session);
        }

        /// <summary>
        /// Loads WOPI configuration once per process. Each path comes from its static field,
        /// otherwise from the session cache (the lookup writes straight into the backing field);
        /// only when one is still missing are the data source's WopiSettings read. When both come
        /// from fields or cache, the settings block is skipped and only Initialized is set, leaving
        /// WopiEnabled and the other flags as they are. Any exception is swallowed and leaves
        /// Initialized false, so a later call retries.
        /// </summary>
        public static void InitializeWopiObjects(Session session)
        {
            if(!Initialized)
            {
                try
                {
					// Short-circuit order matters: a non-empty static path skips the cache lookup
					// entirely, so the cache is consulted, and the field overwritten, only when
					// that path is empty.
					if(( StringUtils.IsNullOrEmpty(WebAppsServer) && !session.Cache.TryGetItem<string>(CacheKey.WOPIOwaPath, out _officeServerPath)) ||
						( StringUtils.IsNullOrEmpty(WopiServer) && !session.Cache.TryGetItem<string>(CacheKey.WOPIServerPath, out _wopiEndpointPath)))
					{
						// Settings are per data source; a null result reaches the path validation
						// below, where the still-missing path disables WOPI.
						var wopiSettings = (WopiSettings)WopiSettings.GetWopiSettings(session.DataSourceName);
						if (wopiSettings != null)
						{
							// This check can only switch WopiEnabled on; it never switches it off,
							// so a value left true by an earlier call survives.
							if (FlagUtility.IsFlagSet(wopiSettings.Flags, WopiSettingsFlags.EnableWopi))
							{
								WopiEnabled = true;
							}
							// When WOPI is off, none of the optional settings are copied and the
							// else branch below ends setup for good.
							if (WopiEnabled)//just in case settings parses things incorrectly
							{
								if (FlagUtility.IsFlagSet(wopiSettings.Flags, WopiSettingsFlags.DisableCoauth))
								{
									// Like WopiEnabled, CoAuthDisabled is only ever set to true
									// here, never cleared.
									CoAuthDisabled = true;
								}
								if (StringUtils.IsNotNullOrEmpty(wopiSettings.WopiOwaPath))
								{
									// A non-empty settings path overrides whatever the static
									// field or cache held; an empty setting leaves the existing
									// value, which may still be null.
									WebAppsServer = wopiSettings.WopiOwaPath;

								}
								if (StringUtils.IsNotNullOrEmpty(wopiSettings.WopiServerPath))
								{
									WopiServer = wopiSettings.WopiServerPath;
								}
								if (StringUtils.IsNotNullOrEmpty(wopiSettings.CustomerGUID))
								{
									// On a malformed string Guid.TryParse stores Guid.Empty in the
									// field, so a previously set GUID is lost and IsStandAloneWOPI
									// becomes false.
									if (!Guid.TryParse(wopiSettings.CustomerGUID, out _customerGuid))
									{
										ErrorViewerWriter.WriteMessage("Customer GUID is incorrectly formatted");
									}
								}
							}
							else
							{
								// Marking Initialized before returning stops later calls from
								// re-reading settings while WOPI is disabled.
								Initialized = true;
								return;
							}

						}

						//Additional validation checks to handle bad WopiSettings data.
						if (StringUtils.IsNullOrEmpty(WebAppsServer) || StringUtils.IsNullOrEmpty(WopiServer))
						{
							// Also reached when GetWopiSettings returned null. Returning here
							// leaves Initialized false, so every later construction of a
							// WopiModule repeats the settings read until both paths are
							// configured.
							WarningLogWriter.Write("Office Web Apps/Office Online Server Path or WOPI Server path has not been properly configured");
							WopiEnabled = false;
							return;
						}

						// Normalizing before the reachability probe and before caching keeps the
						// cached values in the form this class expects on the next cache hit.
						NormalizeUrlPaths();
						// Failures here are only logged; a path that cannot be parsed or reached
						// does not disable WOPI.
						CheckWopiUrlsAreReachable(WopiServer, WebAppsServer);
						// Read from application settings on each full setup;
						// ConfigurationManager.AppSettings yields null for a missing key, and
						// AppServerOrigin is the base of every non-legacy host URL.
						AppServerOrigin = ConfigurationManager.AppSettings["AppServerOrigin"];

						if (WopiEnabled)
						{
							try
							{
								// Loading discovery during setup means a wrong office path shows
								// up here rather than on the first URL request.
								ForceDiscovery();

							}
							catch (ApplicationException e)
							{
								// Discovery failure is final for this process: WOPI is disabled
								// and Initialized is set, so InitializeWopiObjects will not retry
								// unless something resets Initialized through its public setter.
								ErrorViewerWriter.Write(e);
								WopiEnabled = false;
								Initialized = true;
								return;
							}
						}

						// Registers the data source with the edit session manager and caches both
						// normalized paths, so another session sharing this cache finds them
						// without reading settings.
						EditSessionManager.addDataSource(session.DataSourceName);
						session.Cache.AddItem(CacheKey.WOPIOwaPath, WebAppsServer);
						session.Cache.AddItem(CacheKey.WOPIServerPath, WopiServer);
					}
				}
                catch (Exception e)
                {
                    // The exception is dropped without logging; Initialized stays false and the
                    // next caller repeats the whole setup.
                    Initialized = false;
                    return;
                }
                // Reached after a full setup, or when both paths came from fields or cache without
                // reading settings.
                Initialized = true;
            }
        }

        /// <summary>
        /// Gives the two paths the shapes the rest of the class relies on: the office path ends in
        /// '/', since 'hosting/discovery' is appended directly, and the WOPI path loses its final
        /// '/'. For example 'srv/owa' becomes 'srv/owa/' and 'srv/wopi/' becomes 'srv/wopi'. Only
        /// one trailing slash is cut, so 'srv/wopi//' ends as 'srv/wopi/'. Both properties must be
        /// non-null here, which the caller's empty check ensures.
        /// </summary>
        private static void NormalizeUrlPaths()
        {
            //normalize, to persist cached items we want to to always have ending slash    
            if (WebAppsServer.EndsWith("/") == false)
            {
                WebAppsServer = WebAppsServer + "/";
            }
            if (WopiServer.EndsWith("/"))
            {
                WopiServer = WopiServer.Substring(0, WopiServer.LastIndexOf("/"));
            }
        }

        /// <summary>
        /// Issues one GET to each configured server and logs whether it answered; nothing is
        /// returned and no state changes. Only UriFormatException and WebException are caught, so
        /// other exceptions from WebRequest, such as NotSupportedException for a scheme with no
        /// registered handler, propagate into InitializeWopiObjects and leave it uninitialized.
        /// </summary>
        private static void CheckWopiUrlsAreReachable(string wopiServer, string webAppsServer)
        {
            // Checks to make sure we can reach the configured WOPI URLs.  The return should never be evaluated
            // Not checking errors as these won't be user actionable and we don't want to kill IWS.
            // There's a good chance the webrequest could be blocked by firewall
            try
            {
                //check that we can reach the server we think we should be using, logging only for now.
                var filePathReplanned = "/wopi";
                // A WOPI path ending in 'private' is probed at '/wopi', any other at
                // '/wopi/files'; with the trailing slash already removed, 'srv/api' is probed as
                // 'srv/api/wopi/files'.
                if (!wopiServer.EndsWith("private"))
                {
                    filePathReplanned = filePathReplanned + "/files";
                }
                // UriBuilder is what raises UriFormatException for a malformed path, before any
                // request is sent.
                UriBuilder webVostURL = new UriBuilder(wopiServer + filePathReplanned);
                var request = WebRequest.Create(webVostURL.Uri);
                // A non-success HTTP status surfaces from GetResponse as a WebException, which the
                // catch below logs together with its Status.
                var response = request.GetResponse();
                TraceLogWriter.Write("Can access WOPI Endpoint Path: {0}", wopiServer);
            }
            catch (UriFormatException uex)
            {
                DiagnosticsLogger.WriteErrorMessage("Invalid Url for configured WOPI Endpoint Path: {0}",
                    wopiServer);
                DiagnosticsLogger.WriteError(uex);
            }
            catch(WebException wex)
            {
                DiagnosticsLogger.WriteErrorMessage("Unable to reach WOPI Endpoint path: {0} with status {1}",
                    wopiServer, wex.Status);
                DiagnosticsLogger.WriteError(wex);
            }
            
            

            // Test OOS URL
            try
            {
                // Relies on WebAppsServer ending in '/', which NormalizeUrlPaths ensures before
                // this runs.
                UriBuilder officeVostURL = new UriBuilder(webAppsServer + "hosting/discovery");
                var request = WebRequest.Create(officeVostURL.Uri);
                var response = request.GetResponse();
                TraceLogWriter.Write("Can access Office Server Path: {0}", webAppsServer);
            }
            catch (UriFormatException uex)
            {
                DiagnosticsLogger.WriteErrorMessage("Invalid Url for configured Office Server Path: {0}",
                    webAppsServer);
                DiagnosticsLogger.WriteError(uex);
            }
            catch (WebException wex)
            {
                DiagnosticsLogger.WriteErrorMessage("Unable to reach Office Server Path: {0} with status {1}",
                    webAppsServer, wex.Status);
                DiagnosticsLogger.WriteError(wex);
            }
        }

        /// <summary>
        /// Legacy servers use a page next to the service page: everything up to and including the
        /// last '/' of WopiServer is kept and DefaultHostPage appended, so 'srv/app/svc' gives
        /// 'srv/app/' plus the default page. Other servers use AppServerOrigin as it is.
        /// </summary>
        public string HostPage
        {
            get
            {
                return IsLegacyWopiServer
                    ? WopiServer.Substring(0, WopiServer.LastIndexOf("/") + 1) + WopiUrl.DefaultHostPage
                    : AppServerOrigin;
            }
        }

        /// <summary>
        /// Compares against local time: a discovery loaded at 09:00 is outdated from 09:00 the next
        /// day, and MinValue before the first load always counts as outdated.
        /// </summary>
        public static bool IsDiscoveryOutdated
        {
            get
            {
                return _lastDiscoveryUpdate < (DateTime.Now - TimeSpan.FromHours(24));
            }
        }

        /// <summary>
        /// Refreshes discovery lazily when it is missing or older than a day, so callers such as
        /// getApp and verifyProofData may trigger a network fetch. Every failure is logged and
        /// reaches callers as ApplicationException with a generic message. The empty fallback
        /// object is returned only when the stored discovery is still null after the refresh, and
        /// it is not stored, so the next read fetches again.
        /// </summary>
        public static wopidiscovery Discovery
        {
            get
            {
                try
                {
                    // Only update the discovery if it's old
                    if ((_discovery == null) || IsDiscoveryOutdated)
                    {
                        ForceDiscovery();
                    }

                    // Return the constructed discovery object
                    if(_discovery != null)
                    {
                        return _discovery;
                    }
                }
                catch(WebException ex)
                {
                    ErrorViewerWriter.WriteMessage("Unable to connect to Wopi owaServerUri at {0}", WebAppsServer);
                    ErrorViewerWriter.Write(ex);
                    throw new ApplicationException("Wopi discovery process failed.");
                }
                catch(Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    throw new ApplicationException("Wopi discovery process failed.");
                }

                // Something wasn't set by discovery, return an empty object
                return new wopidiscovery();
            }
        }

		/// <summary>
		/// The public setter lets other code reset setup; InitializeWopiObjects does nothing while
		/// this is true.
		/// </summary>
		public static bool Initialized
		{
			get
			{
				return _initialized;
			}
			set
			{
				_initialized = value;
			}
		}
        public static bool WopiEnabled
        {
			get
			{
				return _wopiEnabled;
			}
			set
			{
				_wopiEnabled = value ;
			}
		 }
		/// <summary>
		/// The setter applies no normalization; only InitializeWopiObjects runs NormalizeUrlPaths
		/// on this value.
		/// </summary>
		public static string WopiServer
        {
			get
			{
				return _wopiEndpointPath;
			}
			set
			{
				_wopiEndpointPath = value;
			}
		}
		public static string WebAppsServer
		{
			get
			{
				return _officeServerPath;
			}
			set
			{
				_officeServerPath = value;
			}
		}
		//CoAuth will always be enabled if OOS or OWA version 15.0.4763.1002 or greater is detected.
		//CoAuthDisabled is an option for legacy installations that are enabled, but do not meet the version requirements for CoAuth
		public static bool CoAuthDisabled
		{
			get
			{
				return _coauthdisabled;
			}
			set
			{
				_coauthdisabled = value;
			}
		}
		/// <summary>
		/// Derived from CoAuthDisabled, so it is true whenever the disable flag is unset, including
		/// before initialization.
		/// </summary>
		public static bool CoAuthEnabled
		{
			get
			{
				return !_coauthdisabled;
			}
		}
		public static Guid CustomerGUID
		{
			get
			{
				return _customerGuid;
			}
			set
			{
				_customerGuid = value;
			}
		}
		/// <summary>
		/// Null when the AppServerOrigin application setting is absent; the non-legacy URL builders
		/// and the resource and comment URLs use it as their base.
		/// </summary>
		public static String AppServerOrigin
		{
			get
			{
				return _appServerOrigin;
			}
			set
			{
				_appServerOrigin = value;
			}
		}
        /// <summary>
        /// False before initialization even if WopiServer is already set; afterwards a
        /// case-insensitive substring test of WopiServer against the legacy service page name
        /// decides which URL scheme GetUri and GetTemporaryFileUri build and what HostPage returns.
        /// </summary>
        public static bool IsLegacyWopiServer
        {
            get
            {
				if (Initialized && StringUtils.Contains(WopiServer, WopiServicePage.LegacyServicePage, StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
				return false;
            }
        }
		/// <summary>
		/// Matches WebAppsServer against two fixed host strings with string.Contains, which is
		/// ordinal and case-sensitive; before initialization it is false.
		/// </summary>
		public static bool IsOfficeOnline365
		{
			get
			{
				if (Initialized)
				{
					if (WebAppsServer.Contains("https://onenote.officeapps-df.live.com") || WebAppsServer.Contains("onenote.officeapps.live.com"))
						return true;
				}
				return false;
			}
		}
		/// <summary>
		/// True only when a customer GUID is set and WopiServer does not contain AppServerOrigin,
		/// ignoring case, that is, the WOPI endpoint does not sit under the application server
		/// origin. In that case the non-legacy builders use the WopiAPISourceOOS and
		/// WopiAPITemporarySourceOOS formats, which carry the encoded GUID.
		/// </summary>
		public static bool IsStandAloneWOPI
		{
			get
			{
				if (Initialized)
				{
					if (CustomerGUID != Guid.Empty && StringUtils.Contains(WopiServer, AppServerOrigin, StringComparison.InvariantCultureIgnoreCase) == false)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Builds the value CheckFileInfo returns as Version: document, revision and rendition IDs,
		/// customer GUID and a tick count, joined by dots. Revisable types use the revision date;
		/// other types use the last modification time from the transaction log. For document 10,
		/// revision 2, rendition 3 and tick value T the result reads '10.2.3.&lt;guid&gt;.T', with
		/// the GUID in its default hyphenated form.
		/// </summary>
		public static string ItemVersion(Rendition rendition)
        {
            // NOTE: Confirmed with Word Team that milliseconds are more precise than actual rev history datetime, so ticks is appropriate
            if (rendition.Document.DocumentType.IsRevisable)
            {
                return string.Format("{0}.{1}.{2}.{3}.{4}", rendition.DocumentID, rendition.RevisionID, rendition.ID, CustomerGUID, rendition.RevisionDate.Ticks);
            }
            else
            {
                return string.Format("{0}.{1}.{2}.{3}.{4}", rendition.DocumentID, rendition.RevisionID, rendition.ID, CustomerGUID, LastModifiedDate(rendition).Ticks);
            }

        }

        /// <summary>
        /// Version for content still held in an edit session's temporary file, keyed on the session
        /// expiry time instead of a stored date. For revisable types the revision part is one more
        /// than the current revision ID, so revision 4 is reported as 5; other types keep the
        /// current revision ID.
        /// </summary>
        public static string ItemVersionFromTempFile(Rendition rendition, DateTime ExpiryTime)
        {
            Int64 rev = rendition.RevisionID + 1;
            // NOTE: Confirmed with Word Team that milliseconds are more precise than actual rev history datetime, so ticks is appropriate
            if (rendition.Document.DocumentType.IsRevisable)
            {
                return string.Format("{0}.{1}.{2}.{3}.{4}", rendition.DocumentID, rev, rendition.ID, CustomerGUID, ExpiryTime.Ticks);
            }
            else
            {
                return string.Format("{0}.{1}.{2}.{3}.{4}", rendition.DocumentID, rendition.RevisionID, rendition.ID, CustomerGUID, ExpiryTime.Ticks);
            }
        }
        /// <summary>
        /// Determines last modified date for Overwritable, that's all
        /// </summary>
        private static DateTime LastModifiedDate(Rendition rendition)
        {
            try
            {
                // Searches the document's transaction log history and returns the date of the
                // first entry whose action number matches the document-modification event and
                // whose Action is 0.
                TransactionLogHistorySearchDetail search = new TransactionLogHistorySearchDetail(rendition.Document);
                TransactionLogHistorySearch transSearch = new TransactionLogHistorySearch(rendition.Document.Session);
                using (TransactionLogHistoryResults res = transSearch.Execute(search))
                {
                    // Remove rev on the right and take the left to convert to just action
                    Int64 docModActionNum = Convert.ToInt64((Int64)TransactionLogEvent.DocModAction) >> 16;
                    // When no entry matches, FirstOrDefault gives null and reading LogDate throws;
                    // the catch below turns that, like any search failure, into the rendition's
                    // own Date.
                    return res.FirstOrDefault(hist => hist.ActionNum == docModActionNum && hist.Action == 0).LogDate;
                }
            }
            catch
            {
                // Fallback is rendition date
                return rendition.Date;
            }
        }

        /// <summary>
        /// Fetches '&lt;office path&gt;hosting/discovery' with the current security context's
        /// default credentials and deserializes the XML into wopidiscovery. The timestamp moves
        /// only after Deserialize returns. An empty office path throws at once without logging; any
        /// other failure is logged and rethrown as ApplicationException with the same message. The
        /// response is disposed in finally whether or not parsing succeeded.
        /// </summary>
        public static void ForceDiscovery()
        {
            // Without an office path the request URL would be the bare relative
            // 'hosting/discovery'; failing early gives the same ApplicationException that callers
            // already handle.
            if (StringUtils.IsNullOrEmpty(WebAppsServer))
            {
                throw new ApplicationException("Wopi discovery process failed.");
            }

            WebResponse webResp = null;
            try
            {
                WebRequest webReq = WebRequest.Create(WebAppsServer + "hosting/discovery");
                webReq.UseDefaultCredentials = true;
                webResp = webReq.GetResponse();
                using (Stream responseStream = webResp.GetResponseStream())
                {
                    // DTD processing is ignored rather than prohibited, so a discovery document
                    // with a DOCTYPE still loads while its DTD is not processed.
                    var settings = new XmlReaderSettings
                    {
                        DtdProcessing = DtdProcessing.Ignore
                    };
                    using (XmlReader reader = XmlReader.Create(responseStream, settings))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(wopidiscovery));
                        _discovery = serializer.Deserialize(reader) as wopidiscovery;
                        _lastDiscoveryUpdate = DateTime.Now;
                    }
                }
            }
            catch(Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
                throw new ApplicationException("Wopi discovery process failed.");
            }
            finally
            {
                if (webResp != null)
                {
                    webResp.Dispose();
                }
            }
        }

        /// <summary>
        /// Answers a CheckFileInfo call for a stored rendition with a case-insensitive map; boolean
        /// values come from bool.ToString, so they read 'True' or 'False'. Size starts as the first
        /// page's size and 'sha' as that page's SHA-256 checksum. When AreChangesOutstanding
        /// reports a pending edit for this rendition, the open edit session's cached temporary file
        /// supplies size and checksum instead, and the session expiry ticks are appended to the
        /// version.
        /// </summary>
        public Dictionary<string, string> CheckFileInfo(Rendition rend, Session session, bool isWebDav = false, string accesstoken = null)
        {
            Guard.VerifyArgumentNotNull(rend, "rend");
            Dictionary<string, string> dict = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

            var ext = rend.FileExtension;
            // Only the first page counts toward Size and the checksum.
            var size = rend.Pages[0].Size.ToString();
            var revision = ItemVersion(rend);
            var fileUtil = Factory.GetFileUtilities(session);

            // Need to check if checkout is active. If so, then we need to grab different info from edit session table, unless OFFICE SAVE for COAUTH is present
            if (WopiModule.AreChangesOutstanding(rend.DocumentID, rend.RevisionID, rend.ID, session))
            {
                // If the session is gone between the two lookups, edit is null and the map is
                // returned without a 'sha' key.
                IWOPIDataAccess da = WOPIDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                EditSession edit = da.GetOpenSessionForDocument(rend.DocumentID);
                if (edit != null)
                {
                    if (edit.HasCacheFile)
                    {
                        // When the cache item is missing, Size keeps the page size and no 'sha' is
                        // written, but the version suffix below is still added.
                        var tempCachItem = TemporaryCache.GetFileFromCache(session.DataSourceName, edit.TempCacheItemId);
                        if (tempCachItem != null)
                        {
                            using (var stream = tempCachItem.GetStream(session))
                            {
                                size = stream.Length.ToString();
                                dict["sha"] = fileUtil.CalculateChecksum(stream, OneWayAlgorithm.Sha256);
                            }
                        }
                        // Appending the expiry ticks makes the version differ while unsaved edits
                        // exist: with expiry E, '10.2.3.<guid>.T' becomes '10.2.3.<guid>.T.E'.
                        revision += string.Format(".{0}", edit.ExpiryTime.Ticks);
                    }
                    else
                    {
                        dict["sha"] = fileUtil.GetChecksum(rend.Pages[0], OneWayAlgorithm.Sha256);
                    }
                }
            }
            else
            {
                dict["sha"] = fileUtil.GetChecksum(rend.Pages[0], OneWayAlgorithm.Sha256);
            }

            // NOTE: We always send back in the '.xxx' format
            dict["docName"] = ComposeFileName(rend.Document.Name) + "." + ext;
            dict["userName"] = session.User.Name;
            // Falls back to the login name when the real name is empty.
            dict["userFriendlyName"] = StringUtils.IsNotNullOrEmpty(session.User.RealName) ? session.User.RealName : session.User.Name;
            dict["Size"] = size;
            dict["Version"] = revision;

            // Print and save rights come from the document type; canModify runs the full
            // IsReadOnly chain with the caller's token, which lets that token match an existing
            // edit session when co-authoring is disabled.
            dict["canPrint"] = User.GetDocumentTypePrivileges(session, DocumentPrivilege.PrintDocument, rend.Document.DocumentTypeID).ToString();
            dict["canSave"] = User.GetDocumentTypePrivileges(session, DocumentPrivilege.SaveCopyAsDocument, rend.Document.DocumentTypeID).ToString();
            dict["canModify"] = (!IsReadOnly(rend.DocumentID, rend.RevisionID, rend.ID, session, accesstoken)).ToString();

            // Creating a module here runs the shared initialization check and gives access to the
            // instance members EditingActionAvailable and HostPage.
            WopiModule wopiMod = new WopiModule(session);
            // needsUpgrade is 'True' when discovery offers no edit action for this extension.
            dict["needsUpgrade"] = (!wopiMod.EditingActionAvailable(rend.FileExtension)).ToString();
            dict["hostpage"] = wopiMod.HostPage;
            
            return dict;
        }

        /// <summary>
        /// Describes a file held only in the temporary cache. The cache lookup, the stream and
        /// userName use the instance session, while the friendly name and checksum utility use the
        /// session argument. canModify and canPrint are always 'False', version equals the SHA-256
        /// checksum so it changes only with content, clientUrl is empty, and unlike CheckFileInfo
        /// the name gets no extension appended.
        /// </summary>
        public Dictionary<string, string> CheckTemporaryFileInfo(Int64 tempCacheItemId, Session session)
        {
            TemporaryCacheItem tempCachItem = TemporaryCache.GetFileFromCache(_session.DataSourceName, tempCacheItemId);
            Dictionary<string, string> dict = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            dict["docName"] = ComposeFileName(tempCachItem.OriginalFileName);
            dict["userName"] = _session.User.Name;
            dict["userFriendlyName"] = StringUtils.IsNotNullOrEmpty(session.User.RealName) ? session.User.RealName : session.User.Name;
            using (var stream = tempCachItem.GetStream(_session))
            {
                dict["Size"] = stream.Length.ToString();
                var fileUtil = Factory.GetFileUtilities(session);
                dict["sha"] = fileUtil.CalculateChecksum(stream, OneWayAlgorithm.Sha256);
            }

            WopiModule wopiMod = new WopiModule(session);
            dict["canModify"] = false.ToString();
            dict["needsUpgrade"] = (!wopiMod.EditingActionAvailable(tempCachItem.Extension)).ToString();
            dict["hostpage"] = wopiMod.HostPage;
            dict["version"] = dict["sha"];
            dict["canPrint"] = false.ToString();
            dict["clientUrl"] = string.Empty;      
            return dict;
        }



        /// <summary>
        /// Builds the URL that opens a stored rendition in the office server for the given action,
        /// or a download URL, depending on format. It resolves the extension, returns null for a
        /// protected xlsx file, picks the discovery app and action, turns negative IDs into real
        /// ones, issues or reuses an access token, then formats the URL. Any other format value
        /// returns null.
        /// </summary>
        public Uri GetUri(
            Int64 docID,
            Int64 revisionID, 
            Int64 renditionID,
            String action = "view",
            String format = "fullurl",
            String accesstoken = "")
        {
            // The culture name is lowercased, so 'en-US' becomes 'en-us', and passed to the legacy
            // host format.
            String stationLocale = Thread.CurrentThread.CurrentCulture.Name.ToLower();
            String requestedExtension = getExtension(docID, revisionID, renditionID);

			//xlsx specific check, xlsx format does not support protected workbook or sheets
			//Uploading a protected xlsx file will not generate any errors, so checking for protection before uploading the file
            if(isXlsx(requestedExtension) && IsWorkbookOrWorksheetProtected(docID, revisionID, renditionID))
            {
                return null;
            }
            wopidiscoveryNetzoneApp app = getApp(requestedExtension);            
            if (app == null)
            {
                throw new ApplicationException(
                    String.Format("Cannot display this file type using Office Web Apps: {0}",
                    requestedExtension));
            }            
            // First action whose extension and name both match, ignoring case; entries with a null
            // ext or name are skipped.
            wopidiscoveryNetzoneAppAction appAction = app.action.Where(
                a => a.ext != null &&
                a.ext.Equals(requestedExtension, StringComparison.InvariantCultureIgnoreCase) &&
                a.name != null &&
                a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            // Only 'edit' falls back to 'view' when the server offers no edit action; because
            // action itself is replaced, the token then gets the view timeout and no Edit flag.
            if (appAction == null && action.CompareTo(DiscoveryActions.Edit) == 0)
            {
                action = DiscoveryActions.View;
                appAction = app.action.Where(
                a => a.ext != null &&
                a.ext.Equals(requestedExtension, StringComparison.InvariantCultureIgnoreCase) &&
                a.name != null &&
                a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            }            
            // Keeps the urlsrc part before its first '<', dropping the placeholder section:
            // 'base?<ui=UI_LLCC&>' gives 'base?'. A urlsrc without '<' makes IndexOf return -1 and
            // Substring throw.
            String wopiUrl = appAction.urlsrc.Substring(0, appAction.urlsrc.IndexOf('<'));
            #region RevID and RenditionID correction
            // Any negative ID collapses to -1 so one check below covers them all; a revision ID of
            // -5 becomes -1, which getRendition resolves to the latest revision.
            if (revisionID < 0)
            {
                revisionID = -1;
            }
            if (renditionID < 0)
            {
                renditionID = -1;
            }
            // Fix the revision ID and rendition ID values
            if (revisionID == -1 || renditionID == -1)
            {
                // The rendition is loaded and its actual revision and rendition IDs replace -1, so
                // the token and URL name concrete IDs. A rendition ID of 0 is left as it is here,
                // although getRendition treats 0 as the default rendition.
                Rendition r = getRendition(docID, revisionID, renditionID);
                revisionID = r.RevisionID;
                renditionID = r.ID;
            }
            #endregion

            // Create the Meldanix token with the appropriat document information
            // Saving this CoreToken as a variable since backend currently needs it, bad security.
            var contextData = new DocumentContextData
            {
                ID = docID,
                RevisionID = revisionID,
                RenditionID = renditionID,
                DocumentPrivileges = getCurrentDocumentPrivileges(docID),
            };
            // The context data ties a new token to these IDs and to the privileges this session
            // has overridden for the document; it is unused when the caller supplies a token.
            string token = string.Empty;
			// Edit and EditNew get the edit lifetime; every other action, including an edit that
			// fell back to view, gets the view lifetime.
			TimeSpan viewTimeout = TimeSpan.FromMinutes(WopiToken.ViewTimeOut);
			//Edit and EditNew are equivalent in terms of permissions
			if (action.CompareTo(DiscoveryActions.Edit) == 0 || action.CompareTo(DiscoveryActions.EditNew) == 0)
				viewTimeout = TimeSpan.FromMinutes(WopiToken.EditTimeOut);
			
			// A supplied token is reused untouched, so its lifetime and context stay whatever they
			// were when it was created.
			if (accesstoken.IsNotNullOrEmpty())
            {
                token = accesstoken;
            }
            else
            {
                token = CoreAccessTokenManager.CreateToken(_session,
                    viewTimeout,
                    CoreAccessTokenProduct.AppServer,
                    CoreAccessTokenType.WOPI,
                    CoreAccessTokenFlags.None,
                    contextData);
            }
            // Only 'edit' sets the Edit operation flag; 'editnew' leaves it at 0 here, whereas the
            // temporary-file builders map both to ClientEdit.
            WopiOperationFlags operationFlag = 0;
            if (action.CompareTo(DiscoveryActions.Edit) == 0)
            {
                operationFlag = WopiOperationFlags.Edit;
            }
            if (format == WopiUrlType.FullUrl)
            {
                Uri url = null;
                // Legacy servers get a nested URL: the source URL on WopiServer goes into the host
                // format with locale, user, encoded token and flag, and that whole URL is
                // URL-encoded into the host page address.
                if(IsLegacyWopiServer)
                {
                    String postMsg = String.Format(
                        WopiUrl.SourceFormat,
                        WopiServer,
                        docID,
                        revisionID,
                        renditionID,
                        requestedExtension);
                    String hostUrl = String.Format(
                        WopiUrl.HostFormat,
                        wopiUrl,
                        stationLocale,
                        postMsg,
                        _session.User.ID,
                        StringUtils.UrlSafeBase64Encode(token),
                        operationFlag);
                    url = new Uri(String.Format(WopiUrl.HostPage, HostPage, HttpUtility.UrlEncode(hostUrl)));
                }
                else
                {
                    string hostUrlFormat = string.Empty;
                    // The customer GUID travels as its 16 raw bytes, Base64-encoded and then
                    // passed through UrlSafeBase64Encode; only the standalone format takes it.
                    if (IsStandAloneWOPI)
                    {
                        hostUrlFormat = string.Format(WopiUrl.WopiAPISourceOOS,
                                             AppServerOrigin,
                                             docID,
                                             revisionID,
                                             renditionID,
                                             requestedExtension,
                                             _session.User.ID,
                                             StringUtils.UrlSafeBase64Encode(token),
                                             operationFlag,
                                             StringUtils.UrlSafeBase64Encode(StringUtils.ConvertToBase64String(CustomerGUID.ToByteArray())));
                    }
                    else
                    {
                        hostUrlFormat = string.Format(WopiUrl.WopiAPISource,
                                             AppServerOrigin,
                                             docID,
                                             revisionID,
                                             renditionID,
                                             requestedExtension,
                                             _session.User.ID,
                                             StringUtils.UrlSafeBase64Encode(token),
                                             operationFlag);
                    }
                    url = new Uri(hostUrlFormat);
                }

                return url;
            }
            // Download URLs use WopiServer, not AppServerOrigin, and include the encoded customer
            // GUID whether or not one is configured.
            if (format == WopiUrlType.DownloadFormat)
            {
                return new Uri(
                    String.Format(
                        WopiUrl.DownloadFormat,
                        WopiServer,
                        docID,
                        revisionID,
                        renditionID,
                        requestedExtension,
                        _session.User.ID,
                        StringUtils.UrlSafeBase64Encode(token),
                        operationFlag,
                        StringUtils.UrlSafeBase64Encode(StringUtils.ConvertToBase64String(CustomerGUID.ToByteArray()))));
            }
            return null;
        }

        /// <summary>
        /// Same action and token selection as GetUri, but the full URL carries no token or user: it
        /// is the office server action URL with locale and source URL only. Negative IDs are
        /// normalized to -1 but not resolved to a real rendition, so the source URL and the token
        /// context may hold -1.
        /// </summary>
        public Uri GetHostLessUri(
            Int64 docID,
            Int64 revisionID,
            Int64 renditionID,
            String action = "view",
            String format = "fullurl",
            String accesstoken = "")
        {
            String stationLocale = Thread.CurrentThread.CurrentCulture.Name.ToLower();
            String requestedExtension = getExtension(docID, revisionID, renditionID);

            //xlsx specific check, xlsx format does not support protected workbook or sheets
            //Uploading a protected xlsx file will not generate any errors, so checking for protection before uploading the file
            if (isXlsx(requestedExtension) && IsWorkbookOrWorksheetProtected(docID, revisionID, renditionID))
            {
                return null;
            }
            wopidiscoveryNetzoneApp app = getApp(requestedExtension);
            if (app == null)
            {
                throw new ApplicationException(
                    String.Format("Cannot display this file type using Office Web Apps: {0}",
                    requestedExtension));
            }
            wopidiscoveryNetzoneAppAction appAction = app.action.Where(
                a => a.ext != null &&
                a.ext.Equals(requestedExtension, StringComparison.InvariantCultureIgnoreCase) &&
                a.name != null &&
                a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (appAction == null && action.CompareTo(DiscoveryActions.Edit) == 0)
            {
                action = DiscoveryActions.View;
                appAction = app.action.Where(
                a => a.ext != null &&
                a.ext.Equals(requestedExtension, StringComparison.InvariantCultureIgnoreCase) &&
                a.name != null &&
                a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            }
            String wopiUrl = appAction.urlsrc.Substring(0, appAction.urlsrc.IndexOf('<'));
            #region RevID and RenditionID correction
            if (revisionID < 0)
            {
                revisionID = -1;
            }
            if (renditionID < 0)
            {
                renditionID = -1;
            }
            #endregion

            // Create the Meldanix token with the appropriat document information
            // Saving this CoreToken as a variable since backend currently needs it, bad security.
            var contextData = new DocumentContextData
            {
                ID = docID,
                RevisionID = revisionID,
                RenditionID = renditionID,
                DocumentPrivileges = getCurrentDocumentPrivileges(docID),
            };
            string token = string.Empty;
            TimeSpan viewTimeout = TimeSpan.FromMinutes(WopiToken.ViewTimeOut);
            //Edit and EditNew are equivalent in terms of permissions
            if (action.CompareTo(DiscoveryActions.Edit) == 0 || action.CompareTo(DiscoveryActions.EditNew) == 0)
                viewTimeout = TimeSpan.FromMinutes(WopiToken.EditTimeOut);

            if (accesstoken.IsNotNullOrEmpty())
            {
                token = accesstoken;
            }
            else
            {
                token = CoreAccessTokenManager.CreateToken(_session,
                    viewTimeout,
                    CoreAccessTokenProduct.AppServer,
                    CoreAccessTokenType.WOPI,
                    CoreAccessTokenFlags.None,
                    contextData);
            }
            WopiOperationFlags operationFlag = 0;
            if (action.CompareTo(DiscoveryActions.Edit) == 0)
            {
                operationFlag = WopiOperationFlags.Edit;
            }
            // The source URL always names WopiServer, whichever kind of server is configured.
            if (format == WopiUrlType.FullUrl)
            {
                String normalPostMsg = String.Format(
                    WopiUrl.SourceFormat,
                    WopiServer,
                    docID,
                    revisionID,
                    renditionID,
                    requestedExtension);

                return new Uri(
                    String.Format(
                        WopiUrl.HostNoTokenFormat,
                        wopiUrl,
                        stationLocale,
                        normalPostMsg));
            }
            // Unlike the GetUri download URL, this one passes no customer GUID argument to
            // DownloadFormat.
            if (format == WopiUrlType.DownloadFormat)
            {
                return new Uri(
                    String.Format(
                        WopiUrl.DownloadFormat,
                        WopiServer,
                        docID,
                        revisionID,
                        renditionID,
                        requestedExtension,
                        _session.User.ID,
                        StringUtils.UrlSafeBase64Encode(token),
                        operationFlag));
            }
            return null;
        }

        /// <summary>
        /// Host-less URL for a file in the temporary cache. The extension is the text after the
        /// first '.' of the cached Extension, so '.docx' gives 'docx', while a value without a dot
        /// throws IndexOutOfRangeException. No fallback from edit to view is attempted. New tokens
        /// carry -1 for every ID, since the cache item is not tied to document IDs here.
        /// </summary>
        public Uri GetHostLessTemporaryUri(
            Int64 temporaryCacheItemID,
            String action = "view",
            String format = "fullurl",
            String accesstoken = "")
        {
            String stationLocale = Thread.CurrentThread.CurrentCulture.Name.ToLower();
            TemporaryCacheItem cacheItem = TemporaryCache.GetFileFromCache(_session.DataSourceName, temporaryCacheItemID);

            wopidiscoveryNetzoneApp app = getApp(cacheItem.Extension.Split('.')[1]);
            if (app == null)
            {
                throw new ApplicationException(
                    String.Format("Cannot display this file type using Office Web Apps: {0}",
                    cacheItem.Extension.Split('.')[1]));
            }
            wopidiscoveryNetzoneAppAction appAction = app.action.Where(
                a => a.ext != null &&
                a.ext.Equals(cacheItem.Extension.Split('.')[1], StringComparison.InvariantCultureIgnoreCase) &&
                a.name != null &&
                a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

            String wopiUrl = appAction.urlsrc.Substring(0, appAction.urlsrc.IndexOf('<'));


            TimeSpan viewTimeout = TimeSpan.FromMinutes(WopiToken.ViewTimeOut);
            //Edit and EditNew are equivalent in terms of permissions
            if (action.CompareTo(DiscoveryActions.Edit) == 0 || action.CompareTo(DiscoveryActions.EditNew) == 0)
                viewTimeout = TimeSpan.FromMinutes(WopiToken.EditTimeOut);

            string token = string.Empty;
            // Create the Meldanix token with the appropriat document information
            // Saving this CoreToken as a variable since backend currently needs it, bad security.
            if (accesstoken.IsNotNullOrEmpty())
            {
                token = accesstoken;
            }
            else
            {
                var contextData = new DocumentContextData
                {
                    ID = -1,
                    RevisionID = -1,
                    RenditionID = -1,
                };
                token = CoreAccessTokenManager.CreateToken(_session,
                    viewTimeout,
                    CoreAccessTokenProduct.AppServer,
                    CoreAccessTokenType.WOPI,
                    CoreAccessTokenFlags.None,
                    contextData);
            }
			// Temporary files use the client flags: edit and editnew both map to ClientEdit,
			// anything else to ClientView.
			WopiOperationFlags operationFlag = WopiOperationFlags.ClientView;
			if (action.CompareTo(DiscoveryActions.Edit) == 0)
            {
                operationFlag = WopiOperationFlags.ClientEdit;
            }
            else if (action.CompareTo(DiscoveryActions.EditNew) == 0)
            {
                operationFlag = WopiOperationFlags.ClientEdit;
            }
            if (format == WopiUrlType.FullUrl)
            {

                // TemporarySourceFormat names the cache item ID in place of document, revision and
                // rendition IDs.
                String normalPostMsg = String.Format(
                        WopiUrl.TemporarySourceFormat,
                        WopiServer,
                        cacheItem.ID,
                        cacheItem.Extension.Split('.')[1]);

                return new Uri(
                    String.Format(
                        WopiUrl.HostNoTokenFormat,
                        wopiUrl,
                        stationLocale,
                        normalPostMsg));
            }
            if (format == WopiUrlType.DownloadFormat)
            {
                return new Uri(
                    String.Format(
                        WopiUrl.TemporaryDownloadFormat,
                        WopiServer,
                        cacheItem.ID,
                        cacheItem.Extension.Split('.')[1],
                        _session.User.ID,
                        StringUtils.UrlSafeBase64Encode(token),
                        operationFlag));
            }
            return null;
        }

        /// <summary>
        /// Formats a resource URL under AppServerOrigin; the raw token is passed through
        /// UrlSafeBase64Encode, the same encoding GetAccessToken reverses with UrlSafeBase64Decode.
        /// </summary>
        public static Uri GetResourcesUrl(
            String id,
            String extension,
            String rawaccesstoken,
            Int64 resource)
        {
            string hostUrlFormat = String.Format(
                WopiUrl.WopiAPIResource,
                AppServerOrigin,
                id,
                extension,
                StringUtils.UrlSafeBase64Encode(rawaccesstoken),
                resource);

            return new Uri(hostUrlFormat);
        }

        /// <summary>
        /// Same as GetResourcesUrl but for comments, with no resource number.
        /// </summary>
        public static Uri GetCommentUrl(
            String id,
            String extension,
            String rawaccesstoken)
        {
            string hostUrlFormat = String.Format(
                WopiUrl.WopiAPIComment,
                AppServerOrigin,
                id,
                extension,
                StringUtils.UrlSafeBase64Encode(rawaccesstoken));

            return new Uri(hostUrlFormat);
        }

        /// <summary>
        /// Counterpart of GetUri for a file in the temporary cache: the same discovery lookup
        /// without the edit fallback, a token with -1 IDs when none is supplied, ClientEdit or
        /// ClientView flags, and the legacy, standalone or plain host URL chosen as in GetUri, with
        /// the cache item ID in place of the three document IDs.
        /// </summary>
        public Uri GetTemporaryFileUri(Int64 temporaryCacheItemID, String action = "view", String format = "fullurl", String accesstoken = "")
		{
			String stationLocale = Thread.CurrentThread.CurrentCulture.Name.ToLower();
			TemporaryCacheItem cacheItem = TemporaryCache.GetFileFromCache(_session.DataSourceName, temporaryCacheItemID);
            
            wopidiscoveryNetzoneApp app = getApp(cacheItem.Extension.Split('.')[1]);            
			if (app == null)
			{
				throw new ApplicationException(
					String.Format("Cannot display this file type using Office Web Apps: {0}",
					cacheItem.Extension.Split('.')[1]));
			}
            // As in GetHostLessTemporaryUri, no fallback from edit to view is attempted here.
            wopidiscoveryNetzoneAppAction appAction = app.action.Where(
                a => a.ext != null && 
                a.ext.Equals(cacheItem.Extension.Split('.')[1], StringComparison.InvariantCultureIgnoreCase) &&
                a.name != null &&
                a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            
			String wopiUrl = appAction.urlsrc.Substring(0, appAction.urlsrc.IndexOf('<'));


			TimeSpan viewTimeout = TimeSpan.FromMinutes(WopiToken.ViewTimeOut);
			//Edit and EditNew are equivalent in terms of permissions
			if (action.CompareTo(DiscoveryActions.Edit) == 0 || action.CompareTo(DiscoveryActions.EditNew) == 0)
				viewTimeout = TimeSpan.FromMinutes(WopiToken.EditTimeOut);

			string token = string.Empty;
			// Create the Meldanix token with the appropriat document information
			// Saving this CoreToken as a variable since backend currently needs it, bad security.
			if (accesstoken.IsNotNullOrEmpty())
			{
				token = accesstoken;
			}
			else
			{
				var contextData = new DocumentContextData
				{
					ID = -1,
					RevisionID = -1,
					RenditionID = -1,
				};
				token = CoreAccessTokenManager.CreateToken(_session,
					viewTimeout,
					CoreAccessTokenProduct.AppServer,
					CoreAccessTokenType.WOPI,
					CoreAccessTokenFlags.None,
					contextData);
			}
			WopiOperationFlags operationFlag = WopiOperationFlags.ClientView;
			if (action.CompareTo(DiscoveryActions.Edit) == 0)
			{
				operationFlag = WopiOperationFlags.ClientEdit;
			}
			else if (action.CompareTo(DiscoveryActions.EditNew) == 0)
			{
				operationFlag = WopiOperationFlags.ClientEdit;
			}
			if (format == WopiUrlType.FullUrl)
			{
                Uri url = null;
                if(IsLegacyWopiServer)
                {
                    String postMsg = String.Format(
                        WopiUrl.TemporarySourceFormat,
                        WopiServer,
                        cacheItem.ID,
                        cacheItem.Extension.Split('.')[1]);
                    String hostUrl = String.Format(
                        WopiUrl.HostFormat,
                        wopiUrl,
                        stationLocale,
                        postMsg,
                        _session.User.ID,
                        StringUtils.UrlSafeBase64Encode(token),
                        operationFlag);
                    // Temporary files get the same nested legacy URL as stored renditions, with
                    // the temporary source format inside.
                    url = new Uri(String.Format(WopiUrl.HostPage, HostPage, HttpUtility.UrlEncode(hostUrl)));                    
                }
                else
                {
                    string hostUrlFormat = string.Empty;
                    if (IsStandAloneWOPI)
                    {
                        hostUrlFormat = string.Format(WopiUrl.WopiAPITemporarySourceOOS,
                                         AppServerOrigin,
                                         cacheItem.ID,
                                         cacheItem.Extension.Split('.')[1],
                                         _session.User.ID,
                                         StringUtils.UrlSafeBase64Encode(token),
                                         operationFlag,
                                         StringUtils.UrlSafeBase64Encode(StringUtils.ConvertToBase64String(CustomerGUID.ToByteArray())));
                    }
                    else
                    {
                        hostUrlFormat = string.Format(WopiUrl.WopiAPITemporarySource,
                                            AppServerOrigin,
                                            cacheItem.ID,
                                            cacheItem.Extension.Split('.')[1],
                                            _session.User.ID,
                                            StringUtils.UrlSafeBase64Encode(token),
                                            operationFlag);
                    }
                    url = new Uri(hostUrlFormat);                    
                }
               
                return url; 
			}
			// The temporary download URL includes the encoded customer GUID, like the
			// stored-rendition download URL in GetUri.
			if (format == WopiUrlType.DownloadFormat)
			{
				return new Uri(
					String.Format(
						WopiUrl.TemporaryDownloadFormat,
						WopiServer,
						cacheItem.ID,
						cacheItem.Extension.Split('.')[1],
						_session.User.ID,
						StringUtils.UrlSafeBase64Encode(token),
						operationFlag,
						StringUtils.UrlSafeBase64Encode(StringUtils.ConvertToBase64String(CustomerGUID.ToByteArray()))));
			}
			return null;
		}

        /// <summary>
        /// Strips one leading dot so '.docx' and 'docx' both work, then asks discovery for an app;
        /// reading discovery may fetch it and throws ApplicationException when that fails.
        /// </summary>
        public static bool IsFileTypeSupported(String extension)
        {
            extension = extension.StartsWith(".") ? extension.Substring(1) : extension;
            return WopiModule.getApp(extension) != null;
        }

        /// <summary>
        /// Returns true when an xlsx rendition has workbook protection, a digital signature, or a
        /// worksheet whose SheetProtection element has its 'sheet' attribute set to true; each hit
        /// logs a warning. If the package cannot be opened or read, the catch checks the raw bytes
        /// for a password-protected container instead. Loading the rendition and its native content
        /// happens before the try, so failures there propagate to the caller.
        /// </summary>
        public bool IsWorkbookOrWorksheetProtected(Int64 docID, Int64 revisionID, Int64 renditionID)
        {
            Rendition rendition = getRendition(docID, revisionID, renditionID);
            DocumentDataProvider documentDataProvider = new DocumentDataProvider(_session);
            var pageData = documentDataProvider.GetDocument(rendition, ContentType.NativeFormat);
            try
            {

                // Opened read-only from the native content stream; the catch below reuses the same
                // stream.
                using (SpreadsheetDocument xls = SpreadsheetDocument.Open(pageData.Stream, false))
                {
                    // Excel Workbook level document Protect Sheet option.Similar to password protection
                    if (xls.WorkbookPart.Workbook.WorkbookProtection != null)
                    {
                        WarningLogWriter.Write("Spreadsheet contains protection and cannot open using the Office Online Server");
                        return true;
                    }
                    // Excel Workbook level Digital signature
                    // IWS fails to open the file, checking to be safe
                    if (xls.DigitalSignatureOriginPart != null)
                    {
                        WarningLogWriter.Write("Spreadsheet contains a digital signature and cannot open using the Office Online Server");
                        return true;
                    }
                    // Excel Protected Worksheet
                    foreach (WorksheetPart worksheetPart in xls.WorkbookPart.WorksheetParts)
                    {
                        using (DocumentFormat.OpenXml.OpenXmlReader reader = DocumentFormat.OpenXml.OpenXmlReader.Create(worksheetPart))
                        {
                            while (reader.Read())
                            {
                                // The reader walks the worksheet part; once at the Worksheet root,
                                // only its direct children are visited with ReadFirstChild and
                                // ReadNextSibling.
                                if (reader.ElementType == typeof(Worksheet))
                                {
                                   
                                    for (bool more = reader.ReadFirstChild(); more; more = reader.ReadNextSibling())
                                    {
                                        if (reader.ElementType == typeof(SheetProtection) && reader.HasAttributes)
                                        {
                                            Boolean boolValue;
                                            // A SheetProtection element without a 'sheet'
                                            // attribute makes First throw, which lands in the
                                            // outer catch; a value bool.TryParse rejects leaves
                                            // boolValue false and counts as not protected.
                                            bool.TryParse(reader.Attributes.First(attr => attr.LocalName == "sheet").Value, out boolValue);
                                            if (boolValue)
                                            {
                                                WarningLogWriter.Write("Worksheet contains protection and cannot open using the Office Online Server");
                                                return true;
                                            }
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //Checking for Password protection after all supported checks so standard exceptions are not missed by this check
                //OpenXML does not support encrypted workbooks(Excel 2010 or later)
                if (IsPasswordProtected(pageData.Stream))
                {
                    WarningLogWriter.Write("Workbook is password protected and cannot be opened using the Office Online Server");
                    return true;
                }
                // Any other failure is logged and the workbook is treated as not protected.
                ErrorViewerWriter.Write(ex);
            }
            return false;

        }
        //NOTE: this check is only for Password Protected Workbook (supported format xls file)
        private bool IsPasswordProtected(Stream pageStream)
        {
            // Compares the first 16 bytes of the stream with a fixed 16-byte signature; a stream
            // of 16 bytes or fewer, a short read, or an error counts as not protected, an error
            // also logging a warning. The stream is rewound before and after, so the caller can
            // read it again.
            try
            {
                // Detect if a workbook is password protected. This is done by
                // checking the first 8 bytes to see if it is a compound document.
                // And then checking the first 16 bytes for a specific set of bytes.
                // OpenXML does not support document with password protection
                
                pageStream.Seek(0, SeekOrigin.Begin);
                // Check for a compound file header
                if (pageStream.Length > 16)
                {
                    byte[] header = new byte[16];
                    if (pageStream.Read(header, 0, 16) == 16)
                    {
                        if (header.SequenceEqual(new byte[] {
                            0xD0,
                            0xCF,
                            0x11,
                            0xE0,
                            0xA1,
                            0xB1,
                            0x1A,
                            0xE1,
                            0x00,
                            0x00,
                            0x00,
                            0x00,
                            0x00,
                            0x00,
                            0x00,
                            0x00
                            }))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WarningLogWriter.Write("Error while trying to determine if Workbook is password protected");
            }
            finally
            {
                // Rewinding in finally leaves the stream at position 0 on every path through the
                // method.
                pageStream.Seek(0, SeekOrigin.Begin);
            }
            return false;
        }

        /// <summary>
        /// Checks the proof data of a WOPI request: reads the 'proof' parameter element into
        /// ProofKeyInformation, rejects timestamps older than 20 minutes, then verifies the
        /// signature against discovery's proof keys. A failed check is retried once after reloading
        /// discovery. Every failure, including the age check, is logged and rethrown as
        /// ApplicationException 'Verification Failed.', so callers see one message.
        /// </summary>
        public static void VerifyProofData(Session session, Types.Request request)
        {
            Guard.VerifyArgumentNotNull(request, "request", "Service Request must be provided");

            try
            {
                var proofData = proofKeyDeserializer.CreateFromElement(request.Parameters.AccessElement("proof") as Meldanix.Types.Element);
                if (IsTimeStampOlderThan20Minutes(proofData))
                {
                    throw new ApplicationException("Verification Failed. TimeStamp is older than 20 minutes.");
                }
                if(!verifyProofData(proofData))
				{
                    // Initializing first ensures WebAppsServer is known before ForceDiscovery
                    // needs it.
                    if(!Initialized)
                    {
                        WopiModule.InitializeWopiObjects(session);
                    }

                    // The reload is forced even when discovery is fresh, so proof keys that
                    // changed on the server since the last load are picked up before the second
                    // check.
                    ForceDiscovery();

                    if (!verifyProofData(proofData))
                    {
                        throw new ApplicationException("The document could not be retrieved.");
                    }
				}
           }
            catch (Exception e)
            {
                DiagnosticsLogger.WriteError(e);
                throw new ApplicationException("Verification Failed.");
            }
        }

        /// <summary>
        /// Same check for proof data that is already parsed. The age check sits outside the try, so
        /// a stale timestamp surfaces with its own message instead of the generic one, and
        /// initialization is attempted before the first signature check rather than only on retry.
        /// </summary>
        public static void VerifyProofData(Session session, ProofKeyInformation proofData)
        {
            Guard.VerifyArgumentNotNull(proofData, "proofData", "proofData must be provided");

            //Check TimeStamp validity to prevent replay attacks
            if (IsTimeStampOlderThan20Minutes(proofData))
            {
                throw new ApplicationException("Verification Failed. TimeStamp is older than 20 minutes.");
            }


            //if the WOPI Module is not initialized try to initialize it
            //Confirm the module is initialized before it we could potentially need to use Discovery
            if (!Initialized)
            {
                WopiModule.InitializeWopiObjects(session);
            }

            try
            {

                if (!verifyProofData(proofData))
				{
                    if (!Initialized)
                    {
                        WopiModule.InitializeWopiObjects(session);
                    }

                    ForceDiscovery();

                    if (!verifyProofData(proofData))
                    {
                        throw new ApplicationException("The document could not be retrieved.");
                    }
                }
            }

            catch (Exception e)
            {
                DiagnosticsLogger.WriteError(e);
                throw new ApplicationException("Verification Failed.");
            }

        }

        /// <summary>
        /// TimeStamp is compared in ticks against UTC now minus 20 minutes, that is, minus
        /// 12,000,000,000 ticks (1,200 seconds at 10,000,000 ticks each). A timestamp in the future
        /// passes.
        /// </summary>
        private static bool IsTimeStampOlderThan20Minutes(ProofKeyInformation proofData)
        {
            return proofData.TimeStamp < (DateTime.UtcNow - TimeSpan.FromMinutes(20)).Ticks;
        }

        /// <summary>
        /// Initializes if needed, then returns the favicon URL of the discovery app for the
        /// extension, or an empty string when no app lists it.
        /// </summary>
        public static string GetFaviconUrl(Session session, string ext)
        {
            if (!Initialized)
            {
                WopiModule.InitializeWopiObjects(session);
            }
            wopidiscoveryNetzoneApp app = getApp(ext);
            if (app != null)
            {
                return app.favIconUrl;
            }
            return string.Empty;
        }



        /// <summary>
        /// True only if the first discovery app listing this extension also lists an 'edit' action
        /// for it; other apps are never consulted, and an unknown extension gives false. The
        /// extension is expected without a leading dot.
        /// </summary>
        public Boolean EditingActionAvailable(String ext)
        {
            String action = DiscoveryActions.Edit;
            wopidiscoveryNetzoneApp app = getApp(ext);
            if (app != null)
            {
                wopidiscoveryNetzoneAppAction appAction = app.action.Where(
                    a => a.ext != null &&
                    a.ext.Equals(ext, StringComparison.InvariantCultureIgnoreCase) &&
                    a.name != null &&
                    a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (appAction == null)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the edit session's cached file as the first content of a newly created document.
        /// The file type comes from the data source's extension map; an unknown extension throws
        /// and, like any failure, is only logged. Pages are created from the stream and attached to
        /// the default rendition of the latest revision, then the document is stored as new and
        /// committed. The cached file is removed only after storage succeeds, while the edit
        /// session is removed in finally on every path, including a missing cached file.
        /// </summary>
        public static void StoreNewDocument(Session Session, Document doc, String extension, CheckOutItemPersistent p, IWOPIDataAccess da, EditSession editSession)
        {
            try
            {
                StorageProvider storageProvider = new StorageProvider(Session);
                // TempCacheItemId points to the cached file; a null result skips storage and only
                // logs an error.
                TemporaryCacheItem cachItem = TemporaryCache.GetFileFromCache(Session.DataSourceName, editSession.TempCacheItemId);
                if (cachItem != null)
                {
                    using (var fileStream = cachItem.GetStream(Session))
                    {
                        using (var pageData = new PageData(fileStream, extension))
                        {
                            pageData.GeneralProperties.BackingFile = cachItem.OriginalFileName;
                            DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                            storageProperties.DocumentProperties.Document = doc;
                            storageProperties.DocumentProperties.DocumentType = doc.DocumentType;
                            storageProperties.SystemProperties.FileType = FileType.FromID(
                                Session.DataSourceName,
                                (FileTypes)ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(
                                    Session.DataSourceName)[extension].FileTypeID);
                            // IsNew is held true only while pages are created and is set back to
                            // false before StoreDocument.
                            doc.IsNew = true;
                            // First create the pages because this is how we determine if the storage object was valid or not.
                            foreach (var page in storageProvider.CreatePages(pageData, storageProperties))
                            {
                                // For a rendition that has no pages yet and whose recorded file
                                // type differs from the incoming one, the rendition is marked
                                // dirty and no longer new before the page is added.
                                if ((doc.DefaultRenditionOfLatestRevision.Pages.Count == 0) &&
                                    (doc.DefaultRenditionOfLatestRevision.revnotetable.filetypenum != storageProperties.SystemProperties.FileType.ID))
                                {
                                    doc.DefaultRenditionOfLatestRevision.IsDirty = true;
                                    doc.DefaultRenditionOfLatestRevision.IsNew = false;
                                }
                                page.DocumentID = doc.ID;
                                page.RevisionID = doc.DefaultRenditionOfLatestRevision.RevisionID;
                                page.FileTypeID = storageProperties.SystemProperties.FileType.ID;
                                page.IsNew = true;
                                page.IsDirty = true;
                                doc.DefaultRenditionOfLatestRevision.AddPageInternal(page);
                            }
                            doc.DefaultRenditionOfLatestRevision.IsDirty = true;
                            doc.IsNew = false;

                            // WOPI storage properties

                            var storageWOPIProperties = new DocumentStorageProperties();
                            storageWOPIProperties.DocumentProperties.DocumentStatus = DocumentStatus.Normal;
                            storageWOPIProperties.DocumentProperties.StorageType = StorageType.New;

                            storageWOPIProperties.DocumentProperties.CommitDocument = true;
                            // The checkout comment is copied only when the type allows persistent
                            // checkout, and p is read only then, so p may be null for other types.
                            if (doc.DocumentType.Options.AllowPersistentCheckout == true)
                            {
                                storageWOPIProperties.DocumentProperties.Comment = p.CheckOutComment;
                                doc.DefaultRenditionOfLatestRevision.Comment = p.CheckOutComment;
                                doc.ArchivalComment = p.CheckOutComment;
                            }

                            StorageHandler.StoreDocument(Session, doc, storageWOPIProperties);
                        }
                    }
                    TemporaryCache.RemoveFileFromCache(Session.DataSourceName, cachItem.ID);
                }
                else
                {
                    DiagnosticsLogger.WriteErrorMessage("Office Online failed to provide a file to archive");

                }
            }
            catch (Exception ie)
            {
                DiagnosticsLogger.WriteError(ie);
            }
            finally
            {

                da.RemoveEditSession(editSession);
            }
        }

        /// <summary>
        /// Stores the cached file as a new revision of the document. A file type missing from the
        /// extension map is tolerated only for the wopitest extension, which is stored as a native
        /// external file; any other unknown extension leaves the type null. Cleanup follows the
        /// same rules as StoreNewDocument: the cached file goes after success, the edit session
        /// always.
        /// </summary>
        public static void StoreRevision(Session Session, Document doc, String extension, CheckOutItemPersistent p, IWOPIDataAccess da, EditSession editSession)
        {
            try
            {

                StorageProvider storageProvider = new StorageProvider(Session);
                TemporaryCacheItem cachItem = TemporaryCache.GetFileFromCache(Session.DataSourceName, editSession.TempCacheItemId);
                if (cachItem != null)
                {
                    using (var fileStream = cachItem.GetStream(Session))
                    {
                        using (var pageData = new PageData(fileStream, extension))
                        {
                            pageData.GeneralProperties.BackingFile = cachItem.OriginalFileName;
                            DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                            storageProperties.DocumentProperties.Document = doc;
                            FileType fileType = null;
                            try
                            {
                                fileType = FileType.FromID(
                                    Session.DataSourceName,
                                    (FileTypes)ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(
                                        Session.DataSourceName)[extension].FileTypeID);
                            }
                            catch
                            {
                                // if no file type found, it might actually be .wopitest
                                if (StringUtils.EqualsIgnoreCultureIgnoreCase(extension, WopiExtensions.WopiTest))
                                {
                                    fileType = FileType.FromID(Session.DataSourceName, FileTypes.NativeExternalFile);
                                }
                            }
                            storageProperties.SystemProperties.FileType = fileType;

                            if (p != null)
                            {
                                storageProperties.DocumentProperties.Comment = p.CheckOutComment;
                            }


                            // If the session already overrides ReplaceNativeContentOnRevision for
                            // this document, the check is overridden for the whole document type
                            // during the store; otherwise the using statement holds null, which C#
                            // allows and which then disposes nothing.
                            var preAuthorizedDocuments = Session.Security.IsDocumentPrivilegeOverridden(doc.ID, DocumentPrivilege.ReplaceNativeContentOnRevision);

                            // Override if the privilege is already overridden for this document
                            using (var unlocker = preAuthorizedDocuments
                                ? Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReplaceNativeContentOnRevision)
                                : null)
                            {
                                storageProvider.StoreRevision(pageData, storageProperties);
                            }
                        }
                    }
                    TemporaryCache.RemoveFileFromCache(Session.DataSourceName, cachItem.ID);
                }
                else
                {
                    DiagnosticsLogger.WriteErrorMessage("Office Online failed to provide a file to archive");

                }
            }
            catch (Exception ie)
            {
                DiagnosticsLogger.WriteError(ie);
            }
            finally
            {

                da.RemoveEditSession(editSession);
            }
        }



        /// <summary>
        /// Replaces the content of the current revision with the cached file. If originalRendition
        /// is given and its file type differs from the new one, ChangeFileType is set and that
        /// rendition is attached under a ViewDocument override. Unlike StoreNewDocument and
        /// StoreRevision, the cache lookup runs outside the try and the edit session is removed
        /// only when the cached file exists; when it is missing, only an error is logged.
        /// </summary>
        public static void StoreDocumentOverwrite(Session Session, Document doc, String extension, CheckOutItemPersistent p, IWOPIDataAccess da, EditSession editSession, Rendition originalRendition = null)
        {
            TemporaryCacheItem cachItem = TemporaryCache.GetFileFromCache(Session.DataSourceName, editSession.TempCacheItemId);
            if (cachItem != null)
            {
                try
                {
                    StorageProvider storageProvider = new StorageProvider(Session);
                    using (var fileStream = cachItem.GetStream(Session))
                    {
                        using (var pageData = new PageData(fileStream, extension))
                        {
                            pageData.GeneralProperties.BackingFile = cachItem.OriginalFileName;
                            DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                            storageProperties.DocumentProperties.Document = doc;
                            storageProperties.DocumentProperties.DocumentType = doc.DocumentType;
                            FileType fileType = null;
                            try
                            {
                                fileType = FileType.FromID(
                                    Session.DataSourceName,
                                    (FileTypes)ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(
                                        Session.DataSourceName)[extension].FileTypeID);
                            }
                            catch
                            {
                                // if no file type found, it might actually be .wopitest
                                if (StringUtils.EqualsIgnoreCultureIgnoreCase(extension, WopiExtensions.WopiTest))
                                {
                                    fileType = FileType.FromID(Session.DataSourceName, FileTypes.NativeExternalFile);
                                }
                            }
                            if(originalRendition != null && originalRendition.FileTypeID != fileType.ID)
                            {
                                storageProperties.DocumentProperties.ChangeFileType = true;
                                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument))
                                {
                                    storageProperties.DocumentProperties.Rendition = originalRendition;
                                }
                            }
                            storageProperties.SystemProperties.FileType = fileType;

                            storageProperties.DocumentProperties.CommitDocument = true;
                            if (p != null)
                            {
                                storageProperties.DocumentProperties.Comment = p.CheckOutComment;
                                doc.DefaultRenditionOfLatestRevision.Comment = p.CheckOutComment;
                                doc.ArchivalComment = p.CheckOutComment;
                            }

                            // ModifyNativeDocument is overridden at type level only when this
                            // document already has that privilege overridden in the session.
                            var preAuthorizedDocuments = Session.Security.IsDocumentPrivilegeOverridden(doc.ID, DocumentPrivilege.ModifyNativeDocument);

                            // Override if desired privilege is defined in the store action
                            using (var unlocker = preAuthorizedDocuments
                                ? Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ModifyNativeDocument)
                                : null)
                            {
                                storageProvider.StoreDocumentOverwrite(pageData, storageProperties);
                            }
                        }
                    }
                    TemporaryCache.RemoveFileFromCache(Session.DataSourceName, cachItem.ID);

                }
                catch (Exception ie)
                {
                    DiagnosticsLogger.WriteError(ie);
                }
                finally
                {

                    da.RemoveEditSession(editSession);
                }
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage("Office Online failed to provide a file to archive");
            }

        }

        /// <summary>
        /// Adds the cached file as a rendition of the document. There is no wopitest fallback, so
        /// an extension missing from the map throws, is logged, and the edit session is still
        /// removed; when the cached file is missing, only an error is logged and the session stays.
        /// </summary>
        public static void StoreDocumentRendition(Session Session, Document doc, String extension, CheckOutItemPersistent p, IWOPIDataAccess da, EditSession editSession)
        {
            TemporaryCacheItem cachItem = TemporaryCache.GetFileFromCache(Session.DataSourceName, editSession.TempCacheItemId);
            if (cachItem != null)
            {
                try
                {
                    StorageProvider storageProvider = new StorageProvider(Session);
                    using (var fileStream = cachItem.GetStream(Session))
                    {
                        using (var pageData = new PageData(fileStream, extension))
                        {
                            pageData.GeneralProperties.BackingFile = cachItem.OriginalFileName;
                            DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                            storageProperties.DocumentProperties.Document = doc;
                            storageProperties.DocumentProperties.DocumentType = doc.DocumentType;
                            FileType fileType = FileType.FromID(
                                Session.DataSourceName,
                                (FileTypes)ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(
                                    Session.DataSourceName)[extension].FileTypeID);
                            storageProperties.SystemProperties.FileType = fileType;

                            storageProperties.DocumentProperties.CommitDocument = true;
                            if (p != null)
                            {
                                storageProperties.DocumentProperties.Comment = p.CheckOutComment;
                                doc.DefaultRenditionOfLatestRevision.Comment = p.CheckOutComment;
                                doc.ArchivalComment = p.CheckOutComment;
                            }


                            // AddRendition checks are lifted for the type when the session already
                            // overrides ModifyNativeDocument for this document; otherwise the
                            // using statement holds null.
                            var preAuthorizedDocuments = Session.Security.IsDocumentPrivilegeOverridden(doc.ID, DocumentPrivilege.ModifyNativeDocument);
                            using (var unlocker = preAuthorizedDocuments
                                ? Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AddRendition)
                                : null)
                            {
                                storageProvider.StoreRendition(pageData, storageProperties);
                            }
                        }
                    }
                    TemporaryCache.RemoveFileFromCache(Session.DataSourceName, cachItem.ID);
                }
                catch (Exception ie)
                {
                    DiagnosticsLogger.WriteError(ie);
                }
                finally
                {
                    da.RemoveEditSession(editSession);
                }
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage("Office Online failed to provide a file to archive");
            }
        }

        #region Helper
        /// <summary>
        /// Rebuilds the byte string the office server signs and checks it against the proof
        /// headers. Three length-prefixed fields are concatenated: the access token as UTF-8, the
        /// request URI upper-cased with the invariant culture as UTF-8, and the timestamp as 8
        /// big-endian bytes, each prefix a 4-byte big-endian length. For token 'abc' the first
        /// field is 00 00 00 03 61 62 63, and the timestamp field always starts 00 00 00 08.
        /// </summary>
        public static Boolean verifyProofData(ProofKeyInformation proofData)
        {
            try
            {
                // Reading Discovery may refresh it or throw; the catch below turns either failure
                // into false.
                String currentkey = Discovery.proofkey.value;
				String oldkey = Discovery.proofkey.oldvalue;
                
                byte[] expectedProofBytes = Encoding.UTF8.GetBytes(proofData.AccessToken);
                byte[] expectedUrlBytes = Encoding.UTF8.GetBytes(proofData.RequestUri.ToUpperInvariant());
                byte[] expectedAccessTokenTtlBytes = EncodeNumberForProofData(proofData.TimeStamp);

                List<byte> expectedProofBuffer = new List<byte>(4 + expectedProofBytes.Length + 4 + expectedUrlBytes.Length + 4 + expectedAccessTokenTtlBytes.Length);
                expectedProofBuffer.AddRange(EncodeNumberForProofData(expectedProofBytes.Length));
                expectedProofBuffer.AddRange(expectedProofBytes);
                expectedProofBuffer.AddRange(EncodeNumberForProofData(expectedUrlBytes.Length));
                expectedProofBuffer.AddRange(expectedUrlBytes);
                expectedProofBuffer.AddRange(EncodeNumberForProofData(expectedAccessTokenTtlBytes.Length));
                expectedProofBuffer.AddRange(expectedAccessTokenTtlBytes);
                byte[] expectedProof = expectedProofBuffer.ToArray();
                // Accepted if any of three pairs verifies: current proof with current key, old
                // proof with current key, or current proof with old key, tried in that order and
                // stopping at the first success. Any exception, such as malformed Base64, makes
                // the method return false.
                return Verify(
                    expectedProof,
                    Convert.FromBase64String(proofData.ProofKey),
                    currentkey) ||
                    Verify(
                        expectedProof,
                        Convert.FromBase64String(proofData.ProofKeyOld),
                        currentkey) ||
                    Verify(
                        expectedProof,
                        Convert.FromBase64String(proofData.ProofKey),
                        oldkey);
            }
            catch
            {
                return false;
            }
        }

        private static Boolean Verify(byte[] expectedProof, byte[] signedProof, String publicKeyCspBlob)
        {
			// The key string is Base64 of a CSP public key blob and is imported fresh on every
			// call. A bad blob throws from the import here, outside the try below, and the
			// caller's catch handles it.
			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(Convert.FromBase64String(publicKeyCspBlob));
                try
                {
                    // Hashes expectedProof with SHA-256 and checks signedProof as a PKCS#1 v1.5
                    // signature; a plain mismatch returns false without throwing.
                    return rsa.VerifyData(expectedProof, signedProof, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (CryptographicException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// HostToNetworkOrder reverses the bytes on little-endian hosts, so BitConverter then emits
        /// them big-endian on any host: 3 becomes 00 00 00 03. This overload yields 4 bytes and is
        /// used for the length prefixes.
        /// </summary>
        private static Byte[] EncodeNumberForProofData(Int32 value)
        {
            return BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(value));
        }

		/// <summary>
		/// The Int64 overload yields 8 big-endian bytes and encodes the proof timestamp.
		/// </summary>
		private static Byte[] EncodeNumberForProofData(Int64 value)
		{
			return BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(value));
		}

		/// <summary>
		/// Uses the docx edit action as a probe for the whole server: editing is reported
		/// unsupported when no app lists docx or when that action lists the Cobalt requirement.
		/// </summary>
		public static Boolean supportsEditing()
        {
            String ext = ExtensionString.docx;
            String action = DiscoveryActions.Edit;
            wopidiscoveryNetzoneApp app = getApp(ext);
            if (app != null)
            {
                wopidiscoveryNetzoneAppAction appAction = app.action.Where(
                    a => a.ext != null &&
                    a.ext.Equals(ext, StringComparison.InvariantCultureIgnoreCase) &&
                    a.name != null &&
                    a.name.Equals(action, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (appAction.requires.Contains(ActionRequirements.Cobalt))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first app in the discovery's netzone that lists any action for the
        /// extension, compared case-insensitively and without a leading dot, or null. Reading
        /// Discovery can trigger a fetch and throws ApplicationException when loading fails.
        /// </summary>
        public static wopidiscoveryNetzoneApp getApp(String ext)
        {
            wopidiscoveryNetzoneApp app = Discovery.netzone.app.Where(
                a => a.action.Where(
                    act => act.ext != null && act.ext.Equals(ext, StringComparison.InvariantCultureIgnoreCase)).Any()).FirstOrDefault();
            return app;
        }

        /// <summary>
        /// Resolves IDs to a rendition: a negative revision ID means the latest revision, and a
        /// rendition ID of 0 or less means that revision's default rendition. Only the revision
        /// lookup runs under the ViewDocument override.
        /// </summary>
        private Rendition getRendition(Int64 docID, Int64 revisionID, Int64 renditionID)
        {
            Document doc = Document.FromID(_session, docID);
            Revision rev = null;
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument))
            {
                if (revisionID < 0)
                {
                    rev = doc.LatestRevision;
                }
                else
                {
                    rev = doc.Revisions[revisionID];
                }
            }
            Rendition rend = null;
            if (renditionID <= 0)
            {
                rend = rev.DefaultRendition;
            }
            else
            {
                rend = rev.Renditions[renditionID];
            }
            return rend;
        }
        /// <summary>
        /// Returns the rendition's own extension, or the file type's extension when it is empty or
        /// the '___' placeholder.
        /// </summary>
        public String getExtension(Int64 docID, Int64 revisionID, Int64 renditionID)
        {
            Rendition rend = getRendition(docID, revisionID, renditionID);
            // Office files may be stored with a .___ extension, so fall back to the file type's extension
            if (StringUtils.IsNullOrEmpty(rend.FileExtension)
                || rend.FileExtension.Equals("___", StringComparison.InvariantCultureIgnoreCase))
            {
                return rend.FileType.Extension;
            }
            else
            {
                return rend.FileExtension;
            }
        }

        /// <summary>
        /// Collects only privileges the session has overridden for this document, not the user's
        /// ordinary rights; a ModifyNativeDocument override also adds
        /// ReplaceNativeContentOnRevision. With both overrides the result is RetrieveDocument |
        /// ModifyNativeDocument | ReplaceNativeContentOnRevision; with none it is None.
        /// </summary>
        public Meldanix.DocumentPrivilege getCurrentDocumentPrivileges(Int64 docID)
        {
            DocumentPrivilege priv = DocumentPrivilege.None;
            if (_session.Security.IsDocumentPrivilegeOverridden(docID, DocumentPrivilege.RetrieveDocument))
            {
                priv = priv | DocumentPrivilege.RetrieveDocument;
            }
            if (_session.Security.IsDocumentPrivilegeOverridden(docID, DocumentPrivilege.ModifyNativeDocument))
            {
                priv = priv | DocumentPrivilege.ModifyNativeDocument;
                priv = priv | DocumentPrivilege.ReplaceNativeContentOnRevision;
            }
            return priv;
        }

        /// <summary>
        /// The Rendition overloads compare FileExtension directly, without the '___' fallback that
        /// getExtension applies.
        /// </summary>
        public static Boolean isCsv(Rendition rend)
        {
            return String.Equals(rend.FileExtension, ExtensionString.csv, StringComparison.InvariantCultureIgnoreCase);
        }
        public static Boolean isCsv(String extension)
        {
            return String.Equals(extension, ExtensionString.csv, StringComparison.InvariantCultureIgnoreCase);
        }

        public static Boolean isXlsx(String extension)
        {
            return String.Equals(extension, ExtensionString.xlsx, StringComparison.InvariantCultureIgnoreCase);
        }

        public static Boolean isRtf(Rendition rend)
        {
            return String.Equals(rend.FileExtension, ExtensionString.rtf, StringComparison.InvariantCultureIgnoreCase);
        }
        public static Boolean isRtf(String extension)
        {
            return String.Equals(extension, ExtensionString.rtf, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Extracts the inner token from a request URI: the access_token query value is decoded
        /// with UrlSafeBase64Decode and matched against the token pattern. The token part is
        /// returned only if the user identity parses as Int64, so a failed match, which leaves the
        /// groups empty, or a number above Int64.MaxValue gives an empty string. For a decoded
        /// value 'un42|abc|xyz' the result is 'abc'.
        /// </summary>
        public static string GetAccessToken(Uri uri)
        {
            string supppliedToken = HttpUtility.ParseQueryString(uri.Query)["access_token"];
            if(StringUtils.IsNotNullOrEmpty(supppliedToken))
            {
                supppliedToken = StringUtils.UrlSafeBase64Decode(supppliedToken);
                var groups = _accessTokenRegex.Match(supppliedToken).Groups;
                Int64 tmp = 0;
                if (Int64.TryParse(groups["UserIdentity"].Value, out tmp))
                {
                    return groups["AccessToken"].Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// True when any open edit session on the document, expired or not, holds a token different
        /// from the caller's, compared with != (ordinal, case-sensitive). Only the latest revision
        /// is checked; older revisions always give false. A null token matches only a session whose
        /// token is also null.
        /// </summary>
        public static bool IsOtherUserEditing(
            long documentId,
            long revisionId,
            long renditionId,
            Session session,
            string accesstoken = null)
        {
            Document doc = Document.FromID(session, documentId);

            Rendition rendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocument, DocumentPrivilege.ModifyDocumentProperties }))
            {
                rendition = doc.GetRenditionForRevision(revisionId, renditionId);
            }
            if (rendition.IsMaximumRevision)
            {
                IWOPIDataAccess da = WOPIDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                EditSession edit = da.GetOpenSessionForDocument(rendition.DocumentID);
                if (edit != null && edit.AccessToken != accesstoken)//another user with the same rendition is currently editing
                {
                    return true;
                }
            }
            return false;
        }
		/// <summary>
		/// Checks for if there is an outstanding edit for this specific rendition of this document
		/// </summary>
		public static bool AreChangesOutstanding(
            long documentId,
            long revisionId,
            long renditionId,
            Session session,
			string accesstoken = null)
		{
            // The rendition is read under overrides for ViewDocument and ModifyDocumentProperties,
            // so the lookup does not depend on the caller's own rights.
            Document doc = Document.FromID(session, documentId);

            Rendition rendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocument, DocumentPrivilege.ModifyDocumentProperties}))
            {
                rendition = doc.GetRenditionForRevision(revisionId, renditionId);
            }
            if (rendition.IsMaximumRevision)
            {
                IWOPIDataAccess da = WOPIDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                EditSession edit = da.GetOpenSessionForDocument(rendition.DocumentID);
                if (edit != null)
                {
                    // An expired session is saved if possible and otherwise cleaned up; either way
                    // the method then returns false, so an expired session never counts as
                    // outstanding.
                    if (DateTime.Now > edit.ExpiryTime)
                    {
                        if (!EditSessionManager.TrySaveEditSession(edit, edit.ItemNum, da, session.DataSourceName))
                        {
                            DiagnosticsLogger.WriteWarning("Expired edit session was found for document {0}.  Removing edit session.", rendition.DocumentID);
                            EditSession.CleanUpEditSession(edit, session);
                        }
                    }
                    else if (edit.TempCacheItemId > -1 && edit.Status == 8 || edit.Status == 4 || edit.Status == 1)
                    {
                        // Because && binds tighter than ||, this is reached when the session has a
                        // cache item and status 8, or has status 4 or 1 whatever its cache item.
                        return true;
                    }
                }
            }
            return false;
		}

        /// <summary>
        /// Reports whether the document is held elsewhere, in this order: a WOPI lock, any
        /// persistent checkout whichever user holds it, an error while reading the checkout, then a
        /// live edit session whose token differs from the caller's. An expired edit session is
        /// saved or cleaned up and does not count. Unlike IsOtherUserEditing, the revision need not
        /// be the latest.
        /// </summary>
        public static bool IsCheckedOutBySomeoneElse(
            long documentId,
            long revisionId,
            long renditionId,
            Session session,
            string accesstoken = null)
        {
            Document doc = Document.FromID(session, documentId);
            Rendition rendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocument, DocumentPrivilege.ModifyDocumentProperties }))
            {
                rendition = doc.GetRenditionForRevision(revisionId, renditionId);
            }
            // Check for WOPI lock so that the Office Online File Lock workflow can be used
            if (doc.IsLocked(LockTypes.WOPI))
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Document is already locked.", rendition.DocumentID);
                return true;
            }
            //check if document is checkedout by someone else
            try
            {
                CheckOutItemPersistent checkOutItem = null;
                if (CheckOutItemPersistent.TryGetCheckOutItem(session, rendition.Document, out checkOutItem))
                {
                    DiagnosticsLogger.WriteWarning("Document {0} is read-only: Document is checked out to a different user.", rendition.DocumentID);
                    return true;
                }
            }
            //something wrong happend because document was somehow checked out, so going ahead and setting readonly
            catch (Exception ex)
            {
                return true;
            }

            IWOPIDataAccess da = WOPIDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            EditSession edit = da.GetOpenSessionForDocument(rendition.DocumentID);
            if (edit != null)
            {
                if (DateTime.Now > edit.ExpiryTime)
                {
                    if (!EditSessionManager.TrySaveEditSession(edit, edit.ItemNum, da, session.DataSourceName))
                    {
                        DiagnosticsLogger.WriteWarning("Expired edit session was found for document {0}.  Removing edit session.", rendition.DocumentID);
                        EditSession.CleanUpEditSession(edit, session);
                    }
                }
                else if(StringUtils.IsNullOrEmpty(accesstoken) || !StringUtils.EqualsIgnoreCulture(edit.AccessToken, accesstoken))//this user does not have an existing editing session
                {
                    DiagnosticsLogger.WriteWarning("Document {0} is read-only: Edit session already exists for this document.", rendition.DocumentID);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides canModify by running checks in order and returning true at the first that fails,
        /// each logging a warning: modify right or document override, server edit support,
        /// conversion need, allowed file types, a discovery edit action, WOPI lock, latest
        /// revision, persistent checkout support, checkout state and edit session. The
        /// discovery-backed checks sit outside any try, so a discovery failure escapes as
        /// ApplicationException.
        /// </summary>
        public static bool IsReadOnly(
           long documentId,
           long revisionId,
            long renditionId,
            Session session,
            string accesstoken = null)
        {
            Document doc = Document.FromID(session, documentId);
            Rendition rendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocument, DocumentPrivilege.ModifyDocumentProperties }))
            {
                rendition = doc.GetRenditionForRevision(revisionId, renditionId);
            }
            // Check user privileges, standard privileges modify typos
            if (!User.GetDocumentTypePrivileges(session, DocumentPrivilege.ModifyNativeDocument, rendition.Document.DocumentTypeID) &&
                !session.Security.IsDocumentPrivilegeOverridden(documentId, DocumentPrivilege.ModifyNativeDocument))
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: User does not have modify rights.", rendition.DocumentID);
                return true;
            }
            //check office suites supports editing.  This causes us to use the 'other' rendition for read
            if (!supportsEditing())
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only:Non-supported version of the Office Web Apps.", rendition.DocumentID);
                return true;
            }

            //Office Online has no conversion service, the editor would be converting to the office format, implication is always read only
            if (WopiUtility.DocumentNeedsConversion(rendition.FileExtension))
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: File type, {1}, does not support editing.", rendition.DocumentID, rendition.FileExtension);
                return true;
            }

            //Office Online has no conversion service, the rendition must support write back to its native extension read only where it doesn't
            if (!WopiUtility.InAllowedFileTypes(rendition.FileExtension))
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Editing is not permitted for File type, {1}.", rendition.DocumentID, rendition.FileExtension);
                return true;
            }

            WopiModule wopiMod = new WopiModule(session);
            //Office Suites does not support editing for this file type
            if (!wopiMod.EditingActionAvailable(rendition.FileExtension) &&
                !StringUtils.EqualsIgnoreCultureIgnoreCase(rendition.FileExtension, WopiExtensions.WopiTest))
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Editing is not available for File type, {1}.", rendition.DocumentID, rendition.FileExtension);
                return true;
            }

            // Check for WOPI lock so that the Office Online File Lock workflow can be used
            if (doc.IsLocked(LockTypes.WOPI))
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Document is already locked.", rendition.DocumentID);
                return true;
            }

            //not the correct rendition anymore so readonly
            if (rendition.RevisionID != rendition.Document.MaximumRevisionID)
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Only the latest revision is editable.", rendition.DocumentID);
                return true;
            }

            //Revisable Doc Types require Persistent Checkout
            if (rendition.Document.DocumentType.IsRevisable &&
                !rendition.Document.DocumentType.Options.AllowPersistentCheckout)
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Revisable document types require persistent checkout.", rendition.DocumentID);
                return true;
            }
            //Overwritable Doc Types require Persistent Checkout
            if (FlagUtility.IsFlagSet(rendition.Document.DocumentType.RawRevisionFlags, RevisionFlags.CheckInOverwrite) &&
                !rendition.Document.DocumentType.Options.AllowPersistentCheckout)
            {
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Overwritable document types require persistent checkout.", rendition.DocumentID);
                return true;
            }

            // Not Revisable or Overwritable document type properties
            if (!rendition.Document.DocumentType.IsRevisable &&
                !FlagUtility.IsFlagSet(rendition.Document.DocumentType.RawRevisionFlags, RevisionFlags.CheckInOverwrite))
            {
                // Together with the two checks above, this means an editable document must be
                // revisable or overwritable and its type must allow persistent checkout.
                DiagnosticsLogger.WriteWarning("Document {0} is read-only: Document is not revisable or overwritable", rendition.DocumentID);
                return true;
            }

            //check if document is checkedout by someone else
            try
            {
                CheckOutItemPersistent checkOutItem = null;
                if (CheckOutItemPersistent.TryGetCheckOutItem(session, rendition.Document, out checkOutItem))
                {
                    // With co-authoring disabled only a checkout by another user blocks editing;
                    // with it enabled any WOPI-type checkout is accepted whoever holds it, and any
                    // other checkout type blocks.
                    if (CoAuthDisabled)
                    {
                        if (checkOutItem.UserID != session.User.ID)
                        {
                            DiagnosticsLogger.WriteWarning("Document {0} is read-only: Document is checked out to a different user.", rendition.DocumentID);
                            return true;
                        }
                    }
                    else if (checkOutItem.CheckOutType != CheckOutItemPersistent.CheckOutItemType.WOPI)
                    {
                        DiagnosticsLogger.WriteWarning("Document {0} is read-only: Document is checked out to a different process.", rendition.DocumentID);
                        return true;
                    }
                }
            }
            //something wrong happend because document was somehow checked out, so going ahead and setting readonly
            catch (Exception ex)
            {
                return true;
            }

            IWOPIDataAccess da = WOPIDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            EditSession edit = da.GetOpenSessionForDocument(rendition.DocumentID);
            if (edit != null)
            {
                // An expired session is saved or cleaned up and never blocks editing; a live
                // session matters only when co-authoring is disabled, where the caller's token
                // must match it.
                if (DateTime.Now > edit.ExpiryTime)
                {
                    if (!EditSessionManager.TrySaveEditSession(edit, edit.ItemNum, da, session.DataSourceName))
                    {
                        DiagnosticsLogger.WriteWarning("Expired edit session was found for document {0}.  Removing edit session.", rendition.DocumentID);
                        EditSession.CleanUpEditSession(edit, session);
                    }
                }
                else if (CoAuthDisabled)
                {
                    if (StringUtils.IsNullOrEmpty(accesstoken) || !StringUtils.EqualsIgnoreCulture(edit.AccessToken, accesstoken))//this user does not have an existing editing session
                    {
                        DiagnosticsLogger.WriteWarning("Document {0} is read-only: Edit session already exists for this document.", rendition.DocumentID);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the GUID of a checkout that belongs to this user, creating a WOPI-type checkout
        /// with an empty comment when none exists and the type allows persistent checkout. A
        /// checkout held by another user, a type without persistent checkout, or any error, which
        /// is logged, gives an empty string.
        /// </summary>
        public static string CheckoutOrGetCheckoutForDocument(Document doc, Session session)
        {
            try
            {
                CheckOutItemPersistent item;
                if (CheckOutItemPersistent.TryGetCheckOutItem(session, doc, out item))
                {
                    if (item.UserID == session.User.ID)
                    {
                        return item.GUID;
                    }
                }
                else if (doc.DocumentType.Options.AllowPersistentCheckout)
                {
                    // The new checkout is of WOPI type, which IsReadOnly accepts from any user
                    // when co-authoring is enabled.
                    item = CheckOutItemPersistent.CheckOut(session, doc, string.Empty, CheckOutItemPersistent.CheckOutItemType.WOPI);
                    return item.GUID;
                }
            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// First maps common illegal characters to look-alikes, then blanks any character still
        /// found among the invalid file-name, invalid path or URI-reserved characters. Several
        /// substitutes are reserved themselves and end up as spaces: ':' becomes ';' and then ' ',
        /// while '?' becomes '!', which survives. For 'Q1: Plan?' the result is 'Q1  Plan!' with
        /// two spaces. Every replacement is one character for one, so the length never changes.
        /// </summary>
        public string ComposeFileName(string documentName)
        {
            //sanitize illegal filename characters
            char[] filename = documentName.
                Replace(@"\", "-").
                Replace("/", "-").
                Replace(":", ";").
                Replace("*", "+").
                Replace("?", "!").
                Replace("\"", "'").
                Replace("<", "[").
                Replace(">", "]").
                Replace("|", "!").
                ToCharArray();

            for (Int32 i = 0; i < filename.Length; i++)
            {
                char[] invalid_chars = Path.GetInvalidFileNameChars();
                char[] invalid_path_chars = Path.GetInvalidPathChars();
                char[] uri_reserved_char = GetUriReservedCharacters();
                if (invalid_chars.Contains(filename[i]) ||
                    invalid_path_chars.Contains(filename[i]) ||
                    uri_reserved_char.Contains(filename[i]))
                {
                    filename[i] = ' ';
                }
            }
            return new string(filename);
        }

        /// <summary>
        /// Characters blanked by ComposeFileName; '+', '!' and '-' are not in the set, so those
        /// substitutes survive.
        /// </summary>
        public char[] GetUriReservedCharacters()
        {
            return (@"$&':<>{}[]#%@/;=?\^|~").ToCharArray();
        }

        #endregion
    }

}
