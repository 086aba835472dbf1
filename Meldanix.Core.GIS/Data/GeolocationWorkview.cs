/*
 * Wraps one geolocwvobj row that ties a location to a WorkView object by class and object ID, and
 * exposes its stored integer coordinates and optional readings as nullable properties. Each
 * optional property is backed by a bit in the stored ValueSet mask. Setting a value stores it and
 * sets the bit. Setting null stores zero and clears the bit, and the getter returns null while the
 * bit is clear. Static helpers send saves, lookups and deletes to a data-access object, and
 * ConvertCommon turns this row, or all rows of the same WorkView object, into a
 * GeocodedWorkViewObject.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.GIS;
using Meldanix.Data.Legacy;
using Meldanix.GIS.Common.Models.Geocoding;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// A geolocation stored for a WorkView object.
    /// </summary>
    public class GeolocationWorkview : CoreDataObjectContainerDataSourceBased<geolocwvobj>, IConvertGISCommon<GeocodedWorkViewObject>
    {
        public GeolocationWorkview()
        {
        }

        /// <summary>
        /// Wraps a row that is already loaded, so every property below reads and writes that row
        /// directly.
        /// </summary>
        public GeolocationWorkview(geolocwvobj dataObject)
        {
            base.dataObject = dataObject;
        }

        /// <summary>
        /// Builds the shared GIS model. In the multiple case the rows are reloaded through the
        /// session by ClassID and ObjectID, and null is returned when none are found. Otherwise
        /// this instance alone becomes the single coordinate. In both cases ObjectDate comes from
        /// this instance's Timestamp and falls back to DateTime.MinValue when it is unset.
        /// </summary>
        public GeocodedWorkViewObject ConvertCommon(Session session)
        {
            GeocodedWorkViewObject result = null;
            if (IsMultipleGeolocations)
            {
                // Uses the session-based factory method, so the lookup runs against the caller's
                // session rather than a data source name.
                GeolocationWorkviewList geolocations = GeolocationWorkviewDataAccessRegistry.Instance.GetService().Create(session).GetGeolocationsForWorkviewObject(ClassID, ObjectID);
                if (geolocations != null && geolocations.Count > 0)
                {
                    result = new GeocodedWorkViewObject
                    {
                        ClassId = ClassID,
                        ObjectId = ObjectID,
                        Coordinates = new List<GeoCoordinate>(),
                        ObjectDate = Timestamp.GetValueOrDefault()
                    };
                    // Adds one coordinate per loaded row, in list order.
                    foreach (GeolocationWorkview geolocation in geolocations)
                    {
                        result.Coordinates.Add(ConvertToGeoCoordinate(geolocation));
                    }
                }
            }
            else
            {
                result = new GeocodedWorkViewObject
                {
                    ClassId = ClassID,
                    ObjectId = ObjectID,
                    Coordinates = new List<GeoCoordinate>(),
                    ObjectDate = Timestamp.GetValueOrDefault()
                };
                result.Coordinates.Add(ConvertToGeoCoordinate(this));
            }
            return result;
        }

        /// <summary>
        /// Kept only in memory and not in the row; it must be set before ConvertCommon is called to
        /// choose the multi-row path.
        /// </summary>
        public bool IsMultipleGeolocations { get; set; }

        /// <summary>
        /// Key of the stored row; Save treats a value below 1 as not yet inserted.
        /// </summary>
        public long ID
        {
            get { return dataObject.geolocwvnum; }
        }

        public long ObjectID
        {
            get { return dataObject.objectid; }
            set { dataObject.objectid = value; }
        }

        public long ClassID
        {
            get { return dataObject.classid; }
            set { dataObject.classid = value; }
        }

        /// <summary>
        /// Degrees are stored as a whole number of millionths. For example, setting 47.1234567
        /// gives 47123456.7, which rounds to 47123457, and reading it back returns 47.123457.
        /// </summary>
        public decimal? Latitude
        {
            get
            {
                if (!IsValueSet(GeoLocation.ValueSetEnum.Latitude))
                {
                    return null;
                }
                return Convert.ToDecimal(dataObject.geolatitude / 1e6);
            }
            set
            {
                if (value.HasValue)
                {
                    // Bounds are inclusive: 90 and -90 are accepted, while 90.000001 throws before
                    // the row or the flag changes.
                    if (value.Value > 90m || value.Value < -90m)
                    {
                        throw new GeoLocationException(Strings.GetString("STR_MOB_GEOLOCATION_LATITUDE_ERROR"));
                    }
                    // Convert.ToInt64 on a decimal rounds to the nearest integer, and halves go to
                    // the even neighbour.
                    dataObject.geolatitude = Convert.ToInt64(value.Value * 1000000m);
                    SetValueFlag(GeoLocation.ValueSetEnum.Latitude, true);
                    return;
                }
                // Zero is written, but the cleared flag makes the getter return null, so a real
                // latitude of 0 can still be told apart from no value.
                dataObject.geolatitude = 0L;
                SetValueFlag(GeoLocation.ValueSetEnum.Latitude, false);
            }
        }

        /// <summary>
        /// Uses the same millionths encoding as Latitude, with an inclusive range of -180 to 180.
        /// </summary>
        public decimal? Longitude
        {
            get
            {
                if (!IsValueSet(GeoLocation.ValueSetEnum.Longitude))
                {
                    return null;
                }
                return Convert.ToDecimal(dataObject.geolongitude / 1e6);
            }
            set
            {
                if (value.HasValue)
                {
                    if (value.Value > 180m || value.Value < -180m)
                    {
                        throw new GeoLocationException(Strings.GetString("STR_MOB_GEOLOCATION_LONGITUDE_ERROR"));
                    }
                    dataObject.geolongitude = Convert.ToInt64(value.Value * 1000000m);
                    SetValueFlag(GeoLocation.ValueSetEnum.Longitude, true);
                    return;
                }
                dataObject.geolongitude = 0L;
                SetValueFlag(GeoLocation.ValueSetEnum.Longitude, false);
            }
        }

        /// <summary>
        /// This property and the other optional readings below follow the same flag pattern as the
        /// coordinates, but they store the long value unscaled.
        /// </summary>
        public long? HorizontalAccuracy
        {
            get
            {
                if (!IsValueSet(GeoLocation.ValueSetEnum.HorizontalAccuracy))
                {
                    return null;
                }
                return dataObject.accuracy;
            }
            set
            {
                if (value.HasValue)
                {
                    dataObject.accuracy = value.Value;
                    SetValueFlag(GeoLocation.ValueSetEnum.HorizontalAccuracy, true);
                    return;
                }
                dataObject.accuracy = 0L;
                SetValueFlag(GeoLocation.ValueSetEnum.HorizontalAccuracy, false);
            }
        }

        public long? Altitude
        {
            get
            {
                if (!IsValueSet(GeoLocation.ValueSetEnum.Altitude))
                {
                    return null;
                }
                return dataObject.altitude;
            }
            set
            {
                if (value.HasValue)
                {
                    dataObject.altitude = value.Value;
                    SetValueFlag(GeoLocation.ValueSetEnum.Altitude, true);
                    return;
                }
                dataObject.altitude = 0L;
                SetValueFlag(GeoLocation.ValueSetEnum.Altitude, false);
            }
        }

        public long? VerticalAccuracy
        {
            get
            {
                if (!IsValueSet(GeoLocation.ValueSetEnum.VerticalAccuracy))
                {
                    return null;
                }
                return dataObject.verticalaccuracy;
            }
            set
            {
                if (value.HasValue)
                {
                    dataObject.verticalaccuracy = value.Value;
                    SetValueFlag(GeoLocation.ValueSetEnum.VerticalAccuracy, true);
                    return;
                }
                dataObject.verticalaccuracy = 0L;
                SetValueFlag(GeoLocation.ValueSetEnum.VerticalAccuracy, false);
            }
        }

        public long? Bearing
        {
            get
            {
                if (!IsValueSet(GeoLocation.ValueSetEnum.Bearing))
                {
                    return null;
                }
                return dataObject.bearing;
            }
            set
            {
                if (value.HasValue)
                {
                    dataObject.bearing = value.Value;
                    SetValueFlag(GeoLocation.ValueSetEnum.Bearing, true);
                    return;
                }
                dataObject.bearing = 0L;
                SetValueFlag(GeoLocation.ValueSetEnum.Bearing, false);
            }
        }

        /// <summary>
        /// Stored as an integer code and cast straight to the enum, so a stored number with no
        /// named member still yields an enum value.
        /// </summary>
        public GeoLocation.LocationSource Source
        {
            get { return (GeoLocation.LocationSource)(int)dataObject.geolocwvdatasource; }
            set { dataObject.geolocwvdatasource = (int)value; }
        }

        /// <summary>
        /// Bit mask of which optional properties hold a value. The private setter keeps outside
        /// callers from changing it, and only SetValueFlag and ConvertSave write it.
        /// </summary>
        public GeoLocation.ValueSetEnum ValueSet
        {
            get { return (GeoLocation.ValueSetEnum)(int)dataObject.valueset; }
            private set { dataObject.valueset = (int)value; }
        }

        public DateTime? Timestamp
        {
            get
            {
                if (!IsValueSet(GeoLocation.ValueSetEnum.Timestamp))
                {
                    return null;
                }
                return dataObject.timestamp;
            }
            set
            {
                if (value.HasValue)
                {
                    dataObject.timestamp = value.Value;
                    SetValueFlag(GeoLocation.ValueSetEnum.Timestamp, true);
                    return;
                }
                // An unset timestamp is stored as DateTime.MinValue; Save fills in a missing
                // timestamp when it inserts.
                dataObject.timestamp = DateTime.MinValue;
                SetValueFlag(GeoLocation.ValueSetEnum.Timestamp, false);
            }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Copies a GeoLocation into a new row for the given WorkView object and saves it through
        /// the registry's data access. The latitude and longitude setters check range here, so a
        /// source that is out of range throws before anything is saved.
        /// </summary>
        public static void ConvertSave(string dataSourceName, GeoLocation geolocation, long classId, long objectId)
        {
            IGeolocationWorkviewDataAccess dataAccess = GeolocationWorkviewDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            // Initializers run in the listed order. Each property setter first updates its own
            // ValueSet bit. Then ValueSet overwrites the whole mask with the source's mask, and
            // the VerticalAccuracy assignment after it sets or clears its own bit once more.
            GeolocationWorkview geolocationWorkview = new GeolocationWorkview
            {
                Altitude = geolocation.Altitude,
                Bearing = geolocation.Bearing,
                ClassID = classId,
                DataSourceName = dataSourceName,
                HorizontalAccuracy = geolocation.HorizontalAccuracy,
                IsDirty = geolocation.IsDirty,
                IsNew = geolocation.IsNew,
                Longitude = geolocation.Longitude,
                Latitude = geolocation.Latitude,
                Source = geolocation.Source,
                ObjectID = objectId,
                Timestamp = geolocation.Timestamp,
                ValueSet = geolocation.ValueSet,
                VerticalAccuracy = geolocation.VerticalAccuracy
            };
            dataAccess.Save(geolocationWorkview);
        }

        /// <summary>
        /// Saves an existing wrapper as it is: it is inserted when its ID is below 1 and updated
        /// otherwise.
        /// </summary>
        public static void Save(string dataSourceName, GeolocationWorkview geolocation)
        {
            GeolocationWorkviewDataAccessRegistry.Instance.GetService().Create(dataSourceName).Save(geolocation);
        }

        public static GeolocationWorkviewList GetGeolocationsForWorkviewObject(string dataSourceName, long classId, long objectId)
        {
            return GeolocationWorkviewDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetGeolocationsForWorkviewObject(classId, objectId);
        }

        /// <summary>
        /// Arguments are in degrees; the data access scales them to millionths before querying, and
        /// the class ID narrows the result.
        /// </summary>
        public static GeolocationWorkviewList GetGeoLocationsFromCoordinateRange(string dataSourceName, double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY, long classId)
        {
            return GeolocationWorkviewDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetWorkviewObjectsFromCoordinateRange(longitudeMinX, latitudeMinY, longitudeMaxX, latitudeMaxY, classId);
        }

        /// <summary>
        /// Finds rows whose stored millionths exactly equal the rounded coordinates, across all
        /// classes.
        /// </summary>
        public static GeolocationWorkviewList GetGeoLocationsFromCoordinates(string dataSourceName, double longitudeX, double latitudeY)
        {
            return GeolocationWorkviewDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetGeoLocationsFromCoordinates(longitudeX, latitudeY);
        }

        /// <summary>
        /// Deletes the rows of the WorkView object one at a time. It creates
        /// GeolocationWorkviewDataAccess directly, so a factory installed through the registry is
        /// not used here.
        /// </summary>
        public static void RemoveGeolocations(string dataSourceName, long classId, long objectId)
        {
            GeolocationWorkviewDataAccess dataAccess = new GeolocationWorkviewDataAccess(dataSourceName);
            foreach (GeolocationWorkview geolocation in dataAccess.GetGeolocationsForWorkviewObject(classId, objectId))
            {
                dataAccess.Delete<GeolocationWorkview>(geolocation);
            }
        }

        /// <summary>
        /// Works like RemoveGeolocations but deletes only rows whose Source equals the given
        /// source; rows from other sources stay.
        /// </summary>
        public static void RemoveGeolocationsbyWVObjectAndSource(string dataSourceName, long classId, long objectId, GeoLocation.LocationSource source)
        {
            GeolocationWorkviewDataAccess dataAccess = new GeolocationWorkviewDataAccess(dataSourceName);
            foreach (GeolocationWorkview geolocation in dataAccess.GetGeolocationsForWorkviewObject(classId, objectId))
            {
                if (geolocation.Source == source)
                {
                    dataAccess.Delete<GeolocationWorkview>(geolocation);
                }
            }
        }

        /// <summary>
        /// True when the given bit is set in the stored mask.
        /// </summary>
        private bool IsValueSet(GeoLocation.ValueSetEnum flag)
        {
            return FlagUtility.IsFlagSet<GeoLocation.ValueSetEnum>(ValueSet, flag);
        }

        /// <summary>
        /// Reads the current mask, sets or clears one bit, and writes the mask back into the row
        /// through the private ValueSet setter, leaving the other bits as they were.
        /// </summary>
        private void SetValueFlag(GeoLocation.ValueSetEnum flag, bool isSet)
        {
            ValueSet = (GeoLocation.ValueSetEnum)(int)FlagUtility.SetFlag<GeoLocation.ValueSetEnum>(ValueSet, flag, isSet);
        }

        /// <summary>
        /// Reads only from geoLoc and not from this instance. Unset values become defaults:
        /// latitude, longitude, accuracy, altitude and bearing become 0, and a missing vertical
        /// accuracy becomes 10000.
        /// </summary>
        private GeoCoordinate ConvertToGeoCoordinate(GeolocationWorkview geoLoc)
        {
            GeoCoordinate coordinate = new GeoCoordinate();
            coordinate.Latitude = decimal.ToDouble(geoLoc.Latitude.GetValueOrDefault());
            coordinate.Longitude = decimal.ToDouble(geoLoc.Longitude.GetValueOrDefault());
            coordinate.HorizontalAccuracy = geoLoc.HorizontalAccuracy.GetValueOrDefault();
            coordinate.Altitude = geoLoc.Altitude.GetValueOrDefault();
            coordinate.VerticalAccuracy = geoLoc.VerticalAccuracy.HasValue
                ? geoLoc.VerticalAccuracy.GetValueOrDefault()
                : 10000d;
            // No speed is stored on the row, so speed is always 0.
            coordinate.Speed = 0d;
            coordinate.Course = geoLoc.Bearing.GetValueOrDefault();
            return coordinate;
        }
    }
}
