/*
 * Reads and writes geolocwvobj rows through prebuilt static queries. Their placeholders are filled
 * by position from object arrays, so the order of arguments must match the Where clauses. Each
 * instance is bound to one data source, given by name or taken from a session. Save chooses
 * between insert and update from the row ID, and the coordinate queries turn degrees into the same
 * millionths integers that GeolocationWorkview stores.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.GIS.Data
{
    internal class GeolocationWorkviewDataAccess : DataAccessBase, IGeolocationWorkviewDataAccess
    {
        /// <summary>
        /// Placeholders are the class ID, then the object ID.
        /// </summary>
        private static IQuery _getGeoLocationForWvObject = Select.From<geolocwvobj>((string)null)
            .Where.Column(geolocwvobj.Columns.CLASSID).Equals.Value
            .And.Column(geolocwvobj.Columns.OBJECTID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Inclusive box. The placeholders are minimum longitude, minimum latitude, maximum
        /// longitude, maximum latitude, then class ID, with all coordinates in millionths of a
        /// degree.
        /// </summary>
        private static IQuery _getGeoLocationWorkviewObjectByCoordinateRange = Select.From<geolocwvobj>((string)null)
            .Where.Column(geolocwvobj.Columns.GEOLONGITUDE).GreaterThanEquals.Value
            .And.Column(geolocwvobj.Columns.GEOLATITUDE).GreaterThanEquals.Value
            .And.Column(geolocwvobj.Columns.GEOLONGITUDE).LessThanEquals.Value
            .And.Column(geolocwvobj.Columns.GEOLATITUDE).LessThanEquals.Value
            .And.Column(geolocwvobj.Columns.CLASSID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Exact match on both stored integers, with no class filter.
        /// </summary>
        private static IQuery _getGeoLocationWorkviewObjectsByCoordinates = Select.From<geolocwvobj>((string)null)
            .Where.Column(geolocwvobj.Columns.GEOLONGITUDE).Equals.Value
            .And.Column(geolocwvobj.Columns.GEOLATITUDE).Equals.Value
            .EndQuery;

        private Session _session;
        private string _datasourceName;

        internal GeolocationWorkviewDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        public GeolocationWorkviewDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        /// <summary>
        /// Rejects a row not tied to a WorkView object, meaning a class or object ID below 1, with
        /// a plain Exception before any database work.
        /// </summary>
        public void Save(GeolocationWorkview geolocationWV)
        {
            if (geolocationWV.ClassID < 1L || geolocationWV.ObjectID < 1L)
            {
                throw new Exception("A valid Class ID and Object ID are required to store a GeolocationWorkview.");
            }

            DataOperation operation = NewDataOperation();
            // An ID below 1 means the row was never stored, so it is inserted and marked new.
            if (geolocationWV.ID < 1L)
            {
                geolocationWV.IsNew = true;
                if (!geolocationWV.Timestamp.HasValue)
                {
                    // A missing timestamp is taken from the data source clock and cut to whole
                    // seconds while keeping its Kind; for example, 10:15:42.731 becomes 10:15:42.
                    DateTime now = DataSource.GetDataSourceTime(_datasourceName);
                    geolocationWV.Timestamp = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, now.Kind);
                }
                operation.Insert<GeolocationWorkview>(geolocationWV);
                return;
            }

            // An existing row is updated by matching its key column to ID.
            WhereClause whereClause = new WhereClause();
            whereClause.Add((string)(DatabaseColumn)geolocwvobj.Columns.GEOLOCWVNUM, geolocationWV.ID);
            operation.Update<GeolocationWorkview>(geolocationWV, whereClause);
        }

        public GeolocationWorkviewList GetGeolocationsForWorkviewObject(long classId, long objectId)
        {
            return _getGeoLocationForWvObject.ExecuteListAs<GeolocationWorkviewList>(NewDataOperation(), new object[] { classId, objectId });
        }

        /// <summary>
        /// Takes degrees; each bound is scaled the same way as the stored coordinates before the
        /// query runs.
        /// </summary>
        public GeolocationWorkviewList GetWorkviewObjectsFromCoordinateRange(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY, long classId)
        {
            long longitudeMin = ConvertDoubleCoordToLong(longitudeMinX);
            long latitudeMin = ConvertDoubleCoordToLong(latitudeMinY);
            long longitudeMax = ConvertDoubleCoordToLong(longitudeMaxX);
            long latitudeMax = ConvertDoubleCoordToLong(latitudeMaxY);
            return _getGeoLocationWorkviewObjectByCoordinateRange.ExecuteListAs<GeolocationWorkviewList>(NewDataOperation(), new object[] { longitudeMin, latitudeMin, longitudeMax, latitudeMax, classId });
        }

        public GeolocationWorkviewList GetGeoLocationsFromCoordinates(double longitudeX, double latitudeY)
        {
            long longitude = ConvertDoubleCoordToLong(longitudeX);
            long latitude = ConvertDoubleCoordToLong(latitudeY);
            return _getGeoLocationWorkviewObjectsByCoordinates.ExecuteListAs<GeolocationWorkviewList>(NewDataOperation(), new object[] { longitude, latitude });
        }

        /// <summary>
        /// Convert.ToInt64 rounds the scaled double to the nearest integer, so 8.6541234 becomes
        /// 8654123.
        /// </summary>
        private long ConvertDoubleCoordToLong(double coordinate)
        {
            return Convert.ToInt64(coordinate * 1e6);
        }
    }
}
