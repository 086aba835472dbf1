/*
 * Wraps ArcGIS Runtime setup and the runtime calls that the geocoding services use.
 * TryInitializeArcGisRuntime does its work only on the first call: it reads two wait settings,
 * points the runtime at the app's bin folder, applies a configured or fallback license,
 * initializes the environment, logs installed .NET and Visual C++ prerequisites, and caches the
 * outcome in a static flag. GetEsrsiCredentialAsync gets an OAuth credential for the portal
 * through the runtime's AuthenticationManager, which keeps it for later lookups. The
 * ConvertFrom4326WKID overloads project WGS 84 points into another spatial reference, and
 * ApplyGeocoderAddressFormatProperties fills the lookup key queue for the configured address
 * format.
 */
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Security;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Meldanix.Core;
using Meldanix.GIS.Common;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.GIS.Common.Models.Geocoding;
using Meldanix.Integrations.GIS.Models;
using Meldanix.Logging;
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Hosting;

namespace Meldanix.Integrations.GIS.Services
{
	/// <summary>
	/// Contains Esri Runtime specific functionalities.
	/// </summary>
	public static class EsriGeocoderServiceUtility
    {
        #region Fields

        /// <summary>
        /// Default world geocoder endpoint that the factory returns when a full URL is asked for.
        /// </summary>
        internal const string GEOCODER_SERVICE_URL = "https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer";
        /// <summary>
        /// Same endpoint with no scheme, starting with "//", for callers that want only the host
        /// and path.
        /// </summary>
        internal const string GEOCODER_SERVICE_URL_NOPROTOCOL = "//geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer";

        /* Single Line is not availible in Open Geocoders so we only need to check esri geocoder type for lookup in self-hosted configuration.*/
        public const string SINGLELINE_ADDRESS_LOOKUP = "SingleLine";
        /// <summary>
        /// Lookup key enqueued for the single field format, which also requires a custom geocoder
        /// URL.
        /// </summary>
        public const string SINGLEFIELD_ADDRESS_LOOKUP = "SingleKey";

        /// <summary>
        /// Used only in the install hint that is logged when initialization fails.
        /// </summary>
        private static readonly string _EsriRuntimeVersion = "100.2.1";
        /// <summary>
        /// Subfolder of the bin path where the runtime files are expected; see
        /// _esriRuntimeInstallLocation.
        /// </summary>
        private static readonly string _EsriRuntimeVersionFolderName = "ArcGISRuntime100.2";

        /// <summary>
        /// License passed to SetLicense when the geocoding config supplies no license code.
        /// </summary>
        private static readonly string _Esri_License_100_x_Lite_Key = "YOUR_ARCGIS_RUNTIME_LITE_LICENSE_KEY";
        /// <summary>
        /// Portal used for credentials unless credits are on, a custom geocoder URL is set and the
        /// config names its own portal.
        /// </summary>
        private const string _EsriPortalDefaultServerUrl = "https://www.arcgis.com/sharing/rest";
        /// <summary>
        /// Redirect URI used for OAuth when the config has no PortalTokenUri.
        /// </summary>
        private const string _OAuthRedirectUrl = "urn:ietf:wg:oauth:2.0:oob";

        /// <summary>
        /// Geocoder wait time, set from an app setting on the first initialization and read through
        /// WaitTimeForArcGisRuntimeGeocoder.
        /// </summary>
        private static int _waitForArcGisRuntimeGeocoder = 5000;

        /// <summary>
        /// Three states: null means no attempt yet, and true or false is the cached result of the
        /// first attempt, which later calls return without retrying.
        /// </summary>
        private static bool? _isArcgisRuntimeInitialized = default(bool?);
        /// <summary>
        /// Set from an app setting on the first initialization call, in the same way as the
        /// geocoder wait.
        /// </summary>
        private static int _waitForArcGisRuntimeInit = 5000;
        /// <summary>
        /// Fallbacks used when the matching app setting is present but is not an integer, or is
        /// missing.
        /// </summary>
        private const int _WAIT_ARCGISRUNTIME_TIMEOUT_MILLIS = 5000;
        private const int _WAIT_ARCGISRUNTIME_TIMEOUT_GEOCALLS_MILLIS = 5000;

        #endregion

        #region Constructors

        #endregion

        #region Public Methods

        /// <summary>
        /// Esri ArcGisRuntime requires credentials in order to invoke token-secured web services and have access to content within a portal
        /// This does not need to be in IGeocoderService interface since it is only applicable to API being used.
        /// </summary>
        /// <returns></returns>
        public static async Task<Esri.ArcGISRuntime.Security.Credential> GetEsrsiCredentialAsync(Session session, IGeocoderProperties geoProps)
        {
            // Stays null if the config is missing, credits are off, the client id or secret is
            // empty, the portal URL is not absolute, the login returns nothing, or an exception is
            // caught.
            Esri.ArcGISRuntime.Security.Credential portalCredential = null;
            // Reads the geocoding service config at index 0, the same lookup that
            // TryInitializeArcGisRuntime uses for the license code.
            var gisConfig = GeoUtility.GetGeocodingServiceConfig(session, 0);
            if (gisConfig != null && gisConfig.serviceConfig != null)
            {
                string portalUrl = _EsriPortalDefaultServerUrl;
                try
                {
                    // A missing or unconvertible setting gives false through
                    // getConfigurationProperty, and then the whole credential block is skipped.
                    bool portalUseCredits = getConfigurationProperty<bool>("ESRI_GEOCODER_USECREDITS");
                    // A custom geocoder URL together with a configured portal switches to that
                    // portal and turns credits off, so no OAuth login follows and the method
                    // returns null.
                    if (portalUseCredits && geoProps.HasCustomGeocoderUrl && StringUtils.IsNotNullOrEmpty(gisConfig.serviceConfig.PortalUri))
                    {
                        portalUrl = gisConfig.serviceConfig.PortalUri;

                        portalUseCredits = false; //portal configured is not esri so we dont want to authorize with credits.
                    }

                    if (portalUseCredits)
                    {
                        //Connect to ArcGIS - Invokes a web page (IE-controll) using OAuth connecting to the portal using the application Id from AppSetting "ESRI_CLIENT_ID".
                        //This does not prevent transients/windows errors and registration should to be updated/validated often mainly on uses of the geocoder, we mitigate this as much as possible.
                        //This takes place when the geocode service is called for the "ArcGIS"- Esri or 3rd party open libraraies.
                        string clientSecret = getConfigurationProperty<string>("ESRI_CLIENT_SECRECT");
                        // The app setting wins; the client id from the service config is used only
                        // when the setting is empty.
                        string clientId = getConfigurationProperty<string>("ESRI_CLIENT_ID");
                        if (StringUtils.IsNullOrEmpty(clientId) && StringUtils.IsNotNullOrEmpty(gisConfig.serviceConfig.EsriRuntimeClientId))
                        {
                            clientId = gisConfig.serviceConfig.EsriRuntimeClientId;
                        }

                        // The OAuth client info needs both the id and the secret; if either is
                        // empty, nothing is registered.
                        if (StringUtils.IsNotNullOrEmpty(clientSecret) && StringUtils.IsNotNullOrEmpty(clientId))
                        {
                            Uri portalServerUrl = null;
                            // An unparsable or relative portal URL skips the credential step
                            // without logging.
                            if (Uri.TryCreate(portalUrl, UriKind.Absolute, out portalServerUrl))
                            {
                                //Obtain existing credential from current session to webbrowser.
                                portalCredential = AuthenticationManager.Current.FindCredential(portalServerUrl);
                                // FindCredential returns a credential stored by an earlier call
                                // for this portal, so registration and login happen only when none
                                // is stored yet.
                                if (portalCredential == null)
                                {
                                    //Register your app and store its registration parameters in the Authentication Manager.
                                    //This class handles challenges to ArcGIS Online and Portal resources and redirects
                                    //To the ArcGIS Online OAuth authorization web page by default.
                                    string portalServerTokenUrl = StringUtils.IsNotNullOrEmpty(gisConfig.serviceConfig.PortalTokenUri) ?
                                        gisConfig.serviceConfig.PortalTokenUri :
                                        _OAuthRedirectUrl;

                                    // The client id here is the one resolved above, from the app
                                    // setting or else the service config.
                                    ServerInfo serverInfo = new ServerInfo()
                                    {
                                        ServerUri = portalServerUrl,
                                        TokenAuthenticationType = TokenAuthenticationType.OAuthAuthorizationCode,
                                        OAuthClientInfo = new OAuthClientInfo()
                                        {
                                            ClientId = clientId,
                                            ClientSecret = clientSecret,
                                            RedirectUri = new Uri(portalServerTokenUrl)
                                        }
                                    };
                                    // Registration has to come before GetCredentialAsync so that
                                    // the manager answers this portal's challenge with the
                                    // authorization code flow and the client info above.
                                    AuthenticationManager.Current.RegisterServer(serverInfo);

                                    // Instruct the Authentication manager to display ArcGIS Login UI when generating a login challenge for a server.
                                    CredentialRequestInfo loginInfo = new CredentialRequestInfo()
                                    {
                                        ServiceUri = portalServerUrl
                                    };

                                    // Awaits the manager's challenge handling for the portal; the
                                    // result may be null.
                                    portalCredential = await AuthenticationManager.Current.GetCredentialAsync(loginInfo, false);

                                    if (portalCredential != null)
                                    {
                                        // Storing the credential lets FindCredential return it on
                                        // the next call, so no second login is needed.
                                        AuthenticationManager.Current.AddCredential(portalCredential);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed; the caller gets null, or a credential
                    // obtained before the exception.
                    ErrorViewerWriter.WriteMessage($"Error getting/setting token credentials for '{portalUrl}'");
                    ErrorViewerWriter.Write(ex);
                }
            }

            return portalCredential;
        }

        /// <summary>
        /// This performs the actual initialization of ArcGisRunitme.
        /// Calling this multiple times will do nothing as initialization can really only take place once.
        /// </summary>
        public static bool TryInitializeArcGisRuntime(Session session)
        {
            try
            {
                // Only the first call does the work; after that the cached true or false is
                // returned, even after a failure.
                if (_isArcgisRuntimeInitialized == null)
                {
                    string arcgisInitTimeout = "_WAIT_ARCGISRUNTIME_TIMEOUT_MILLIS_CONFIG";
                    string arcgisGeocoderTimeout = "_WAIT_ARCGISRUNTIME_TIMEOUT_GEOCALLS_MILLIS_CONFIG";
                    // If AppSettings is null, both waits keep their field initializers.
                    if (ConfigurationManager.AppSettings != null)
                    {
                        if (ConfigurationManager.AppSettings[arcgisInitTimeout] != null)
                        {
                            int waitForArcGisRuntimeInit = 5000;
                            // A present but non-integer value such as "abc" falls back to the
                            // constant; a parseable value such as "8000" is used as it is, with no
                            // range check.
                            if (!int.TryParse(ConfigurationManager.AppSettings[arcgisInitTimeout], out waitForArcGisRuntimeInit))
                            {
                                waitForArcGisRuntimeInit = _WAIT_ARCGISRUNTIME_TIMEOUT_MILLIS;
                            }

                            _waitForArcGisRuntimeInit = waitForArcGisRuntimeInit;
                        }
                        else
                        {
                            _waitForArcGisRuntimeInit = _WAIT_ARCGISRUNTIME_TIMEOUT_MILLIS;
                        }

                        // The geocoder wait read by WaitTimeForArcGisRuntimeGeocoder follows the
                        // same rule.
                        if (ConfigurationManager.AppSettings[arcgisGeocoderTimeout] != null)
                        {
                            int waitForArcGisRuntimeGeocoder = 5000;
                            if (!int.TryParse(ConfigurationManager.AppSettings[arcgisGeocoderTimeout], out waitForArcGisRuntimeGeocoder))
                            {
                                waitForArcGisRuntimeGeocoder = _WAIT_ARCGISRUNTIME_TIMEOUT_GEOCALLS_MILLIS;
                            }

                            _waitForArcGisRuntimeGeocoder = waitForArcGisRuntimeGeocoder;
                        }
                        else
                        {
                            _waitForArcGisRuntimeGeocoder = _WAIT_ARCGISRUNTIME_TIMEOUT_GEOCALLS_MILLIS;
                        }
                    }

                    // InstallPath is set only while the environment is uninitialized, so it is in
                    // place before Initialize runs below.
                    if (!Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.IsInitialized)
                    {
                        Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.InstallPath = _appRootLocationBin;
                        TraceLogWriter.Write("Esri runtime path set to: '{0}'", _appRootLocationBin);
                    }

                    // A missing runtime folder is only logged; initialization still goes on, and
                    // any later failure reaches the outer catch.
                    if (!Directory.Exists(_esriRuntimeInstallLocation))
                    {
                        ErrorViewerWriter.WriteMessage("Esri ArcGisRuntime full path '{0}' NOT FOUND.", _esriRuntimeInstallLocation);
                    }
                    else
                    {
                        TraceLogWriter.Write("Initializing Esri ArcGisRuntime with full path at '{0}'", _esriRuntimeInstallLocation);
                    }

                    string esriLicenseCode = string.Empty;
                    if (session != null)
                    {
                        var geocodingConfig = GeoUtility.GetGeocodingServiceConfig(session, 0);
                        // The license code is taken only when there is a session and its config
                        // has a non-empty EsriRuntimeClientId; otherwise the fallback license is
                        // applied.
                        if (geocodingConfig != null &&
                            geocodingConfig.serviceConfig != null &&
                            StringUtils.IsNotNullOrEmpty(geocodingConfig.serviceConfig.EsriRuntimeClientId))
                        {
                            esriLicenseCode = geocodingConfig.serviceConfig.EsriRuntimeLicenseCode;
                        }
                    }

                    // Checked again so that an environment already initialized elsewhere is not
                    // licensed or initialized a second time.
                    if (!Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.IsInitialized)
                    {
                        if (StringUtils.IsNotNullOrEmpty(esriLicenseCode))
                        {
                            Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.SetLicense(esriLicenseCode);
                        }
                        else
                        {
                            Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.SetLicense(_Esri_License_100_x_Lite_Key);
                        }

                        // The license is set before Initialize; any exception from Initialize
                        // reaches the outer catch and caches false.
                        Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.Initialize();

                        // A null license is only logged and does not fail initialization.
                        var esriLicense = Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.GetLicense();
                        if (esriLicense == null)
                        {
                            ErrorViewerWriter.WriteMessage("Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.GetLicense() failed.");
                        }
                        else
                        {
                            TraceLogWriter.Write("Esri license level set to: Type:'{0}' Level  '{1}'", esriLicense.LicenseType, esriLicense.LicenseLevel);
                        }
                    }

                    TraceLogWriter.Write("Esri ArcGISRuntime runtime installed at: '{0}'", Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.InstallPath);

                    // This step has its own try block, so a failed registry read is logged but
                    // does not turn a successful initialization into false.
                    try
                    {
                        LogDotNetVersionsAnd_VisualC_FromRegistry();
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);
                        ErrorViewerWriter.WriteMessage("Error reading registry to gather if .Net versions and Visual C++ Redistributable requirements are installed.");
                    }

                    // Reached only when every step above returned without throwing.
                    _isArcgisRuntimeInitialized = true;
                }
            }
            catch (Exception ex)
            {
                // The failure is cached, so later calls return false without trying again.
                _isArcgisRuntimeInitialized = false;

                ErrorViewerWriter.Write(ex);
                ErrorViewerWriter.WriteMessage($"Esri ArcGISRuntime runtime is not installed, has the incorrect version, or cannot be accessed. " +
                    $"All Geocoding will be ignored.");

                ErrorViewerWriter.WriteMessage($"Please install 'ArcGIS Runtime SDK for .NET' version '{_EsriRuntimeVersion}'. " +
                    $"Failed to initailize Esri.ArcGISRuntime at '{_esriRuntimeInstallLocation}'. Please also ensure you have the VC++ Redistributable installed.");
            }

            // Returns the cached result; GetValueOrDefault maps null to false.
            return _isArcgisRuntimeInitialized.GetValueOrDefault();
        }

        /// <summary>
        /// Converts WGS 84 data spatial reference system to a grid projection spatial reference system.
        /// </summary>
        /// <param name="location">The location in WGS 84 spatial reference system.</param>
        /// <param name="WKID">The well known ID (WKID) of the spatial reference.</param>
        /// <returns>Grid projection location with accompanying accuracies.</returns>
        public static GeoLocationProjected ConvertFrom4326WKID(GeoLocation location, long WKID)
        {
            // Convert.ToInt32 throws OverflowException for a WKID outside the int range.
            SpatialReference spatialReference = new SpatialReference(Convert.ToInt32(WKID));
            // Builds a WGS 84 point with longitude as X and latitude as Y, then projects it;
            // .Value throws when either coordinate is null.
            MapPoint projectedPoint = GeometryEngine.Project(new MapPoint(Convert.ToDouble(location.Longitude.Value), Convert.ToDouble(location.Latitude.Value),
                new SpatialReference(4326)), spatialReference) as MapPoint;

            // Keeps the original longitude and latitude next to the projected X and Y and records
            // the target WKID, so both forms travel together.
            return new GeoLocationProjected()
            {
                Timestamp = location.Timestamp,
                DocumentID = location.DocumentID,
                Altitude = location.Altitude,
                LongitudeProjected = projectedPoint.X,
                LatitudeProjected = projectedPoint.Y,
                Longitude = location.Longitude,
                Latitude = location.Latitude,
                Bearing = location.Bearing,
                VerticalAccuracy = location.VerticalAccuracy,
                HorizontalAccuracy = location.HorizontalAccuracy,
                Source = location.Source,
                WellKnownID = WKID,
            };
        }

        /// <summary>
        /// Converts GeoCoordinate from WGS 84 spatial reference system to a grid projection system
        /// </summary>
        /// <param name="location">The geocoordinate in WGS 84.</param>
        /// <param name="WKID">The well known ID of the desired spatial reference system.</param>
        /// <returns>Geocoordinate object in projection spatial system</returns>
        public static GeoCoordinate ConvertFrom4326WKID(GeoCoordinate location, long WKID)
        {
            // Same projection as the overload above, but from non-nullable coordinates.
            SpatialReference spatialReference = new SpatialReference(Convert.ToInt32(WKID));
            MapPoint projectedPoint = GeometryEngine.Project(new MapPoint(Convert.ToDouble(location.Longitude), Convert.ToDouble(location.Latitude),
                new SpatialReference(4326)), spatialReference) as MapPoint;

            // Unlike the GeoLocation overload, the result puts the projected X and Y into
            // Longitude and Latitude, so they are in the target system's units, not degrees.
            return new GeoCoordinate()
            {
                Altitude = location.Altitude,
                Longitude = projectedPoint.X,
                Latitude = projectedPoint.Y,
                HorizontalAccuracy = location.HorizontalAccuracy,
                Course = location.Course,
                Speed = location.Speed,
                VerticalAccuracy = location.VerticalAccuracy
            };
        }

        /// <summary>
        /// Apply Esri geocoder creation and initialization properties for caching.
        /// </summary>
        /// <param name="geocoderProperties"></param>
        public static void ApplyGeocoderAddressFormatProperties(IGeocoderProperties geocoderProperties, string dataSourceName)
        {
            // Set Geocoding Address format - CONVERTED ENUM BASED ON MULTIPLE OPEN MAPPING GEOCODER FORMATS.
            var addressLookupOption = geocoderProperties.AddressFormat;
            // Each call adds to AddressLookupKeys without clearing it, and the keys keep the order
            // of the Enqueue calls; a format with no case here adds nothing but is still logged.
            switch (addressLookupOption)
            {
                /* Esri and Open use same naming convention for address, city, state, and zip keys (Field Keys). */
                case GeocoderFormatType.SingleLineAddress: // no custom api or type combination required for function.
                    geocoderProperties.AddressLookupKeys.Enqueue(EsriGeocoderServiceUtility.SINGLELINE_ADDRESS_LOOKUP);
                    break;
                case GeocoderFormatType.SingleFieldAddress:
                    // The key is enqueued before the URL check, so the queue already holds it when
                    // the exception is thrown.
                    geocoderProperties.AddressLookupKeys.Enqueue(EsriGeocoderServiceUtility.SINGLEFIELD_ADDRESS_LOOKUP);

                    if (!geocoderProperties.HasCustomGeocoderUrl)
                    {
                        throw new InvalidConfigurationException("Single Field Geocoder configurations require a custom geocoder URL and must be of type 'General - Single Field'.");
                    }

                    break;
                case GeocoderFormatType.AddressCityStateZip: // no custom api or type combination required for function.
                    // For example, AddressCityStateZip gives the queue Address, City, Region,
                    // Postal, and StreetCityStateZip gives Street, City, State, Zip.
                    geocoderProperties.AddressLookupKeys.Enqueue("Address");
                    geocoderProperties.AddressLookupKeys.Enqueue("City");
                    geocoderProperties.AddressLookupKeys.Enqueue("Region");
                    geocoderProperties.AddressLookupKeys.Enqueue("Postal");
                    break;
                case GeocoderFormatType.StreetCityStateZip: // no custom api or type combination required for function.
                    geocoderProperties.AddressLookupKeys.Enqueue("Street");
                    geocoderProperties.AddressLookupKeys.Enqueue("City");
                    geocoderProperties.AddressLookupKeys.Enqueue("State");
                    geocoderProperties.AddressLookupKeys.Enqueue("Zip");
                    break;
            }

            TraceLogWriter.Write("Cached geocodeer properties for datasource: '{0}'. Address format: '{1}' and Geocoder Url: '{2}'",
                dataSourceName, geocoderProperties.AddressFormat.ToString(), geocoderProperties.ServiceUrl);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runtime folder under the bin path, for example &lt;app&gt;\bin\ArcGISRuntime100.2 when
        /// hosted.
        /// </summary>
        private static string _esriRuntimeInstallLocation
        {
            get
            {
                return Path.Combine(_appRootLocationBin, _EsriRuntimeVersionFolderName);
            }
        }

        private static string _appRootLocationBin
        {
            get
            {
                // ApplicationPhysicalPath is null outside an ASP.NET host, and then the executing
                // assembly's directory is used.
                if (HostingEnvironment.ApplicationPhysicalPath == null)
                {
                    return _assemblyDirectory;
                }

                return Path.Combine(HostingEnvironment.ApplicationPhysicalPath, "bin");
            }
        }

        private static string _assemblyDirectory
        {
            get
            {
                // CodeBase is a file URI; UriBuilder.Path gives its escaped path, and
                // UnescapeDataString turns sequences such as %20 back into spaces before the
                // directory is taken.
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }

        /// <summary>
        /// Returns default(T) when the setting is missing or cannot be converted: for bool, "yes"
        /// gives false and "True" gives true.
        /// </summary>
        private static T getConfigurationProperty<T>(string appSettingName)
        {
            T returnValue = default(T);
            if (ConfigurationManager.AppSettings != null && ConfigurationManager.AppSettings[appSettingName] != null)
            {
                try
                {
                    returnValue = (T)Convert.ChangeType(ConfigurationManager.AppSettings[appSettingName], typeof(T));
                }
                catch
                { }
            }

            return returnValue;
        }

        #region Log Visual C++ Redistributable and .Net redistributable installed

        /// <summary>
        /// Reports the geocoder wait loaded by the first TryInitializeArcGisRuntime call; before
        /// that call it is the field initializer.
        /// </summary>
        public static int WaitTimeForArcGisRuntimeGeocoder
        {
            get
            {
                return EsriGeocoderServiceUtility._waitForArcGisRuntimeGeocoder;
            }
        }

        /// <summary>
        /// Only writes logs; initialization calls it inside its own try block.
        /// </summary>
        private static void LogDotNetVersionsAnd_VisualC_FromRegistry()
        {
            // Opens the 32-bit view of HKLM; a missing key or a missing Release value logs that no
            // 4.5 or later framework was found.
            using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    // The cast to int throws if Release is not stored as a DWORD; the caller
                    // catches and logs that.
                    TraceLogWriter.Write("ArcGisRuntime: .NET Framework Version: {0}", CheckFor45PlusVersion((int)ndpKey.GetValue("Release")));
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("ArcGisRuntime: .NET Framework Version 4.5 or later is not detected.");
                }
            }

            // The second key is checked only when the first is absent, and neither result affects
            // initialization.
            bool visualCRedistributableFound = false;

            // Checking the newest version, 2015.
            using (Microsoft.Win32.RegistryKey _VS2015Redist = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Classes\Installer\Dependencies\{d992c12e-cab2-426f-bde3-fb8c53950b0d}"))
            {
                if (_VS2015Redist != null)
                {
                    TraceLogWriter.Write("ArcGisRuntime: Visual C++ 2015 Redistributable detected.");
                    visualCRedistributableFound = true;
                }
            }

            // Checking the newest version, 2017.
            if (!visualCRedistributableFound)
            {
                using (Microsoft.Win32.RegistryKey _VS2017Redist = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Classes\Installer\Dependencies\{e2803110-78b3-4664-a479-3611a381656a}"))
                {
                    if (_VS2017Redist != null)
                    {
                        TraceLogWriter.Write("ArcGisRuntime: Visual C++ 2015 Redistributable detected.");
                    }
                    else
                    {
                        TraceLogWriter.Write("ArcGisRuntime: Visual C++ 2015 Redistributable not detected.");
                    }
                }
            }


        }

        /// <summary>
        /// Thresholds run from highest to lowest and the first one met wins: 394806 is below 460798
        /// but at least 394802, so it maps to "4.6.2"; values under 378389 fall through to the last
        /// message.
        /// </summary>
        private static string CheckFor45PlusVersion(int releaseKey)
        {
            if (releaseKey >= 461308)
                return "4.7.1 or later";
            if (releaseKey >= 460798)
                return "4.7";
            if (releaseKey >= 394802)
                return "4.6.2";
            if (releaseKey >= 394254)
                return "4.6.1";
            if (releaseKey >= 393295)
                return "4.6";
            if (releaseKey >= 379893)
                return "4.5.2";
            if (releaseKey >= 378675)
                return "4.5.1";
            if (releaseKey >= 378389)
                return "4.5";
            // This code should never execute. A non-null release key should mean
            // that 4.5 or later is installed.
            return "No 4.5 or later version detected";
        }

        #endregion

        #endregion
    }
}
