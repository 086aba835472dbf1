/*
 * Wraps an ArcGIS Runtime LocatorTask that turns address fields into WGS 84 map points. The
 * constructor blocks while it fetches an optional credential and creates the locator. If creation
 * does not finish in time, _geocoder is left null, and GeocodeAsync checks for that before calling
 * the service. For coordinate address formats, GeocodeAsync can parse "x,y" or "x,y,z" values
 * locally, return them as full-score results and drop them from the dictionary, so only the
 * remaining keys reach the service. Locator creation and each geocode call wait at most 5000 ms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Text;

using Esri.ArcGISRuntime.Security;
using Meldanix.Core;
using Esri.ArcGISRuntime.Tasks.Geocoding;

using Esri.ArcGISRuntime.Geometry;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using IGeocoderProperties = Meldanix.Integrations.GIS.Models.IGeocoderProperties;

namespace Meldanix.Integrations.GIS.Services
{
    public class EsriGeocoderService : IGeocoderService
    {
        /// <summary>
        /// In milliseconds; bounds both locator creation and each GeocodeAsync service call. A Wait
        /// that times out does not cancel the underlying task.
        /// </summary>
        private const int _waitForGeocoderSingleRequestResponse = 5000;
        private LocatorTask _geocoder;
        /// <summary>
        /// Set only when a credential was obtained; GeocodeAsync uses it to decide whether location
        /// credits count as used.
        /// </summary>
        private bool _isUsingGeocoderCredentials;

        public EsriGeocoderService(IGeocoderProperties geoProps, Session session, string esriToken)
        {
            EsriGeocoderServiceUtility.TryInitializeArcGisRuntime(session);

            Uri geocoderUri = new Uri(geoProps.ServiceUrl);
            var taskResultCred = EsriGeocoderServiceUtility.GetEsrsiCredentialAsync(session, geoProps);
            // Blocks without a timeout until the credential lookup finishes. A null result means
            // the locator is created without a credential.
            taskResultCred.Wait();
            Credential esriCredential = null;
            if (taskResultCred.Result != null)
            {
                esriCredential = taskResultCred.Result;
                _isUsingGeocoderCredentials = true;
            }

            Task<LocatorTask> geoServiceTask = (_isUsingGeocoderCredentials) ?
                LocatorTask.CreateAsync(geocoderUri, esriCredential) :
                LocatorTask.CreateAsync(geocoderUri, null);

            // Any status other than RanToCompletion within the timeout is logged and ends the
            // constructor early. _geocoder then stays null, so later lookups get no service
            // results.
            geoServiceTask.Wait(_waitForGeocoderSingleRequestResponse);
            if (geoServiceTask.Status != System.Threading.Tasks.TaskStatus.RanToCompletion)
            {
                ErrorViewerWriter.WriteMessage($"ArcGisRuntime failed to initiate a geocoder with status {geoServiceTask.Status} in {_waitForGeocoderSingleRequestResponse}ms");
                return;
            }
            else
            {
                _geocoder = geoServiceTask.Result;
            }

            // The esriToken argument appears only in this trace message and is never passed to the
            // locator.
            if (Meldanix.Logging.Logger.MinimumLevel == LogLevel.Trace)
            {
                if (StringUtils.IsNotNullOrEmpty(esriToken))
                {
                    ErrorViewerWriter.WriteMessage(LogLevel.Trace,
                        $"Esri token ignored by the geocoder '{geoProps.ServiceUrl}'");
                }
                TraceLogWriter.Write(LogLevel.Trace,
                    $"Using geocoder '{_geocoder.LocatorInfo.Name}' : {_geocoder.LocatorInfo.Description}");
            }
        }

     
        /// <summary>
        /// Modifies the caller's addresses dictionary, because keys resolved locally as coordinates
        /// are removed before the service call. Local and service results are collected in one
        /// list, with the local ones first.
        /// </summary>
        public async Task<IReadOnlyList<IGeocodeServiceResult>> GeocodeAsync(Dictionary<string, string> addresses, IGeocoderProperties settings)
        {
            List<Models.GeocodeServiceResult> results = new List<Models.GeocodeServiceResult>();

            GeocodeParameters parameters = new GeocodeParameters();
            parameters.OutputSpatialReference = new SpatialReference(4326); // WGS 84
            parameters.MinScore = (double)settings.MinimumScoreMatch;
            parameters.MaxResults = System.Convert.ToInt32(settings.MaximumNumberOfMatches);

            // Coordinate formats expect exactly one address key and other formats expect four. A
            // different count is only logged, and the lookup still goes ahead.
            if (settings.AddressFormat == GeocoderFormatType.Coordinates || settings.AddressFormat == GeocoderFormatType.CoordinatesAltitude)
            {
                if (addresses.Count != 1)
                {
                    ErrorViewerWriter.WriteMessage($"Invlalid geolocation lookup configuration for type '{settings.AddressFormat}' address keys lookup count is {addresses.Count}");
                }

                if(settings.IsIgnoreCoordinateAddresssLookup)
                {
                    // Keys are collected and removed after the loop, because removing from a
                    // Dictionary while enumerating it throws InvalidOperationException.
                    List<string> addressKeysToRemove = new List<string>();

                    foreach (var kv in addresses)
                    {
                        double x = 0;
                        double y = 0;
                        double z = 0;
                        // A value that fails to parse or validate, or whose MapPoint cannot be
                        // built, stays in the dictionary and is sent to the geocoder.
                        if (getCoordinatesAsXYfromAddress(kv.Value, settings, out x, out y, out z))
                        {
                            MapPoint p = getMapPointFromCoordinates(kv.Value, x, y, z);
                            if (p != null)
                            {
                                // Add a success result - No need to call the Service. Delegate is valid.
                                results.Add(new Models.GeocodeServiceResult(p, 100.0, true));
                                addressKeysToRemove.Add(kv.Key);
                                Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace, $"Ignoring a geocoder call for address value '{kv.Value}'");
                            }
                        }
                    }

                    // Remove addresses from the to lookup list
                    foreach (string key in addressKeysToRemove)
                    {
                        addresses.Remove(key);
                    }
                }
            }
            else if (addresses.Count != 4)
            {
                TraceLogWriter.Write($"Invlalid geolocation lookup count for type '{settings.AddressFormat}' address keys lookup count is {addresses.Count}");
            }

            // Execute geocode operation 
            if (addresses.Count > 0)
            {
                // Reached only when some keys remain after local parsing; otherwise only the local
                // results are returned.
                Task<IReadOnlyList<GeocodeResult>> locatorTask;

                if (Meldanix.Logging.Logger.MinimumLevel == LogLevel.Trace)
                {
                    StringBuilder addrStr = new StringBuilder();
                    foreach (KeyValuePair<string, string> kv in addresses)
                    {
                        addrStr.AppendFormat("{0}:{1},", kv.Key, kv.Value);
                    }
                    TraceLogWriter.Write(LogLevel.Trace, "Calling geocode service '{0}' with format '{1}' for address '{2}'.",
                        settings.ServiceUrl, settings.AddressFormat.ToString(), addrStr.ToString());
                }

                // Locator creation failed in the constructor; any locally parsed results are still
                // returned.
                if (_geocoder == null)
                {
                    ErrorViewerWriter.WriteMessage($"ArcGisRuntime geocoder for '{settings.ServiceUrl}' is not initiated");
                    return results;
                }

                locatorTask = _geocoder.GeocodeAsync(addresses, parameters);

                // Blocks the calling thread inside this async method for up to the timeout instead
                // of awaiting.
                locatorTask.Wait(_waitForGeocoderSingleRequestResponse);
                if (locatorTask.Status != System.Threading.Tasks.TaskStatus.RanToCompletion)
                {
                    ErrorViewerWriter.WriteMessage(
                        $"ArcGisRuntime failed to get geocoder results with status {locatorTask.Status} in {_waitForGeocoderSingleRequestResponse}ms");
                    // Any coordinates resolved locally earlier are still in results.
                    return results; // empty
                }
                else
                {
                    // Credits count as used only when the locator runs without a credential and no
                    // custom geocoder URL is configured.
                    bool isGeoLoctaionCreditsUsed = !_isUsingGeocoderCredentials && !settings.HasCustomGeocoderUrl;
                    foreach (var r in locatorTask.Result)
                    {
                        results.Add(new Models.GeocodeServiceResult(r, isGeoLoctaionCreditsUsed));
                    }
                }
            }
            return results;
        }

        public Task<IReadOnlyList<IGeocodeServiceResult>> GeocodeBatchAsync(List<Dictionary<string, string>> addressesList, IGeocoderProperties settings)
        {
            throw new NotImplementedException("Batch geocoding addresses is not supported at this time.");
        }

        public GeocoderServiceProviderFactory.GeocoderApiType GeocoderType
        {
            get { return GeocoderServiceProviderFactory.GeocoderApiType.Esri;}
        }

        /// <summary>
        /// Create a MapPoint in the object space reference
        /// </summary>
        private MapPoint getMapPointFromCoordinates(string originalCoordinateValues, double X, double Y, double Z)
        {
            MapPoint p = null;
            try
            {
                // Only a positive Z yields a 3D point. Zero, which is also the value when no third
                // part was parsed, and negative heights give a 2D point.
                if (Z > 0)
                {
                    p = new MapPoint(X, Y, Z, Esri.ArcGISRuntime.Geometry.SpatialReferences.Wgs84);
                }
                else
                {
                    p = new MapPoint(X, Y, Esri.ArcGISRuntime.Geometry.SpatialReferences.Wgs84);
                }
            }
            catch(Exception ex)
            {
                // On failure p stays null, and the caller leaves the address for the geocoder.
                ErrorViewerWriter.Write(ex, "Error using local coordinates for '" + originalCoordinateValues + "' direclty.  The geocoder will be called instead.", LogLevel.Error);
            }

            return p;
        }


        private bool getCoordinatesAsXYfromAddress(string address, IGeocoderProperties settings, out double X, out double Y, out double Z)
        {
            bool isValidConversion = false;
            string seperatorAsString = ",";
            char seperatorChar = seperatorAsString.ToCharArray().First();
            X = 0;
            Y = 0;
            Z = 0;

            // Only one or two commas are accepted, as in "x,y" or "x,y,z". A value with no comma,
            // or "1,2,3,4", is rejected before parsing.
            int charCount = address.Count(f => f == seperatorChar);
            if (charCount > 0 && charCount < 3)
            {
                string[] coordValues = address.Split(seperatorChar);
                double X1 = 0;
                double Y1 = 0;

                if (double.TryParse(coordValues[0], out X1) && double.TryParse(coordValues[1], out Y1))
                {
                    // In lat-long order the first value is checked as latitude and moved to Y. For
                    // example, "45.5,-73.6" gives X = -73.6 and Y = 45.5, while "100,20" fails
                    // because 100 is outside ±90.
                    if (settings.IsKeywordCoordinatesAreLatLongOrder)
                    {
                        if (validateLatitude(X1) && vaildateLongitude(Y1))
                        {
                            Y = X1;
                            X = Y1;
                            isValidConversion = true;
                        }
                    }
                    else
                    {
                        if (vaildateLongitude(X1) && validateLatitude(Y1))
                        {
                            X = X1;
                            Y = Y1;
                            isValidConversion = true;
                        }
                    }   
                }
                // Z is read from a third part even when X and Y failed validation, but the false
                // return makes the caller ignore it. An unparsable Z stays 0.
                if (coordValues.Count() == 3)
                {
                    double Z1 = 0;
                    if (double.TryParse(coordValues[2], out Z1))
                    {
                        Z = Z1;
                    }
                }
            }

            return isValidConversion;
        }

        /// <summary>
        /// Validate coordinate values for Degree value > -90 && < 90
        /// </summary>
        private bool validateLatitude(double Y)
        {
            // Bounds are inclusive, so -90 and 90 are accepted.
            bool isValid = true;
            if (Y > 90 || Y < -90)
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Validate coordinate values for Degree value > -180 && < 180
        /// </summary>
        private bool vaildateLongitude(double X)
        {
            // Also inclusive, so -180 and 180 pass.
            bool isValid = true;
            if (X > 180 || X < -180)
            {
                isValid = false;
            }
            return isValid;
        }
    }
}
