using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Defines a geo location context
    /// </summary>
    public class GeoLocationContext : IGeoLocationContext
    {
        /// <summary>
        /// Every query runs through this one context, so the instance works against a single data
        /// source for its whole lifetime.
        /// </summary>
        private DatabaseContext _context;

        internal GeoLocationContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IGeoLocationContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IGeoLocationContext Create(DatabaseContext context)
        {
            return new GeoLocationContext(context);
        }

        /// <summary>
        /// Updates the provided GeoLocation.
        /// </summary>
        /// <param name="geolocation">The GeoLocation to be updated.</param>
        public void Update(geolocitemdata geolocation)
        {
            // Set.DataObject writes the object's column values, and the row is matched only by
            // geolocationnum. That key must therefore already be populated, or no row matches.
            var modifierQuery = Update<geolocitemdata>
                .Set.DataObject(geolocation)
                .Where.Column(geolocitemdata.Columns.GEOLOCATIONNUM)
                .Equals.Value
                .EndQuery;

            // The single argument fills the one placeholder in the Where clause, which is the
            // geolocationnum of the object being written.
            _context.Execute(modifierQuery, geolocation.geolocationnum);
        }

        /// <summary>
        /// Inserts a provided geo location.
        /// </summary>
        /// <param name="geolocation"></param>
        public void Insert(geolocitemdata geolocation)
        {
            // The second argument is passed as false here and in every other insert in these
            // contexts.
            _context.Insert(geolocation, false);
        }

        /// <summary>
        /// Gets the count of geolocated documents for a document type id.
        /// </summary>
        /// <param name="documentTypeId">The document type id.</param>
        /// <returns>The count of geolocated documents.</returns>
        public long GetGeoLocationCountByDocumentTypeId(long documentTypeId)
        {
            // A COUNT with no GROUP BY always yields exactly one row, so FirstOrDefault picks up
            // that row. A document type with no located documents counts 0.
            return _context.Execute(_getGeoLocationCountByDocumentTypeIdCountQuery, documentTypeId).FirstOrDefault().GetSqlCount(geolocitemdata.Columns.ITEMNUM).Value;
        }

        /// <summary>
        /// Gets GeoLocations that are associated with a document.
        /// </summary>
        /// <param name="DocID">Document ID</param>
        /// <returns>GeoLocations</returns>
        public IEnumerable<geolocitemdata> GetGeoLocationFromDocID(long DocID)
        {
            // Matches on ITEMNUM, so one document can return several location rows. An unknown id
            // gives an empty sequence.
            return _context.Execute(_getGeoLocationForDocument, DocID).
                Select(x => x.GetDataObject<geolocitemdata>());
        }

        /// <summary>
        /// Gets GeoLocations that are associated with a list of document IDs.
        /// </summary>
        /// <param name="list">List of document IDs</param>
        /// <returns>GeoLocations</returns>
        public IEnumerable<geolocitemdata> GetGeoLocationFromDocIDs(InClauseList list)
        {
            // The list fills the IN clause. Each returned row belongs to one of the listed
            // document ids, with no ordering applied.
            return _context.Execute(_getGeoLocationForDocumentByIDs, list).
                Select(x => x.GetDataObject<geolocitemdata>());
        }

        /// <summary>
        /// Executes query to get documents from coordinate ranges within Database.
        /// </summary>
        /// <param name="longitudeMinX">Minimum X position of longitude.</param>
        /// <param name="latitudeMinY">Minimum Y position of latitude.</param>
        /// <param name="longitudeMaxX">Maximum X position of longitude.</param>
        /// <param name="latitudeMaxY">Maximum Y position of latitude.</param>
        /// <returns>Returns documents within the coordinate range</returns>
        public IEnumerable<geolocitemdata> GetGeolocationsFromCoordinateRange(long longitudeMinX, long latitudeMinY, long longitudeMaxX, long latitudeMaxY)
        {
            // The arguments must stay in this order: min longitude, min latitude, max longitude,
            // max latitude. The query's placeholders are bound positionally. Both bounds are
            // inclusive, so with 10..20 a point at exactly 10 or 20 is returned. If a min is
            // greater than its max, nothing matches.
            return _context.Execute(_getGeoLocationDocumentsByCoordinateRange, longitudeMinX, latitudeMinY, longitudeMaxX, latitudeMaxY).
                Select(x => x.GetDataObject<geolocitemdata>());
        }

        /// <summary>
        /// Executes query to get documents from coordinate range intersected with document type.
        /// </summary>
        /// <param name="longitudeMinX">Minimum X position of longitude.</param>
        /// <param name="latitudeMinY">Minimum Y position of latitude.</param>
        /// <param name="longitudeMaxX">Maximum X position of longitude.</param>
        /// <param name="latitudeMaxY">Maximum Y position of latitude.</param>
        /// <param name="documentTypeId">Document Type ID to intersect with.</param>
        /// <returns>Returns documents within the coordinate range that are the same document type.</returns>
        public IEnumerable<geolocitemdata> GetGeolocationsFromCoordinateRangeAndDocType(long longitudeMinX, long latitudeMinY, long longitudeMaxX, long latitudeMaxY, long documentTypeId)
        {
            // The positional order is as in the plain range query, with the document type id last.
            // The type filter comes from the inner join, so locations whose ITEMNUM has no
            // itemdata row are never returned.
            return _context.Execute(_getGeoLocationDocumentsByCoordinateRangeAndDocType, longitudeMinX, latitudeMinY, longitudeMaxX, latitudeMaxY, documentTypeId).
                Select(x => x.GetDataObject<geolocitemdata>());
        }

        /// <summary>
        /// Gets documents by latitude and longitude Coordinates
        /// </summary>
        /// <param name="longitudeX">Longitude coordinate</param>
        /// <param name="latitudeY">Latitude coordinate</param>
        /// <returns>GeoLocations of documents that match the provided coordinates</returns>
        public IEnumerable<geolocitemdata> GetGeoLocationsFromCoordinates(long longitudeX, long latitudeY)
        {
            // Uses exact equality on the stored long values, so a location is found only when both
            // of its coordinates match to the unit.
            return _context.Execute(_getGeoLocationDocumentsByCoordinates, longitudeX, latitudeY).
                Select(x => x.GetDataObject<geolocitemdata>());
        }

        /// <summary>
        /// Gets all GeoLocations for a Document Type
        /// </summary>
        /// <param name="documentTypeId">Document Type Num</param>
        /// <returns>GeoLocations</returns>
        public IEnumerable<geolocitemdata> GetAllGeoLocationsForDocumentTypeId(long documentTypeId)
        {
            // Because of the inner join, only locations whose document exists in itemdata with
            // this type are returned.
            return _context.Execute(_getGeoLocationByDocumentTypeIdQuery, documentTypeId).
                Select(x => x.GetDataObject<geolocitemdata>());
        }

        /// <summary>
        /// DateTimeOffset.DateTime drops the offset. The result is the database's clock time with
        /// Kind Unspecified, not UTC.
        /// </summary>
        public DateTime GetDatabaseDateTimeOffset()
        {
            return _context.GetDatabaseDateTimeOffset().DateTime;
        }

        /// <summary>
        ///Delete geolocation object from the geolocitemdata table.
        /// </summary>
        /// <param name="geoLocation"></param>
        public long Delete(geolocitemdata geoLocation)
        {
            // Returns the affected row count as reported by the context.
            return _context.Delete<geolocitemdata>(geoLocation);
        }

        /// <summary>
        /// query to get geolocation data based on doc id
        /// </summary>
        private static IQuery _getGeoLocationForDocument =
            Select.From<geolocitemdata>()
            .Where.Column(geolocitemdata.Columns.ITEMNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// query to get geolocation data based on a list of doc ids
        /// </summary>
        private static IQuery _getGeoLocationForDocumentByIDs =
            Select.From<geolocitemdata>()
            .Where.Column(geolocitemdata.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// query get geolocation dataobjects for docs based on a coordinate ranges
        /// </summary>
        private static IQuery _getGeoLocationDocumentsByCoordinateRange =
            Select.From<geolocitemdata>()
            .Where.Column(geolocitemdata.Columns.GEOLONGITUDE)
            .GreaterThanEquals.Value.And.Column(geolocitemdata.Columns.GEOLATITUDE).
            GreaterThanEquals.Value.And.Column(geolocitemdata.Columns.GEOLONGITUDE).
            LessThanEquals.Value.And.Column(geolocitemdata.Columns.GEOLATITUDE)
            .LessThanEquals.Value
            .EndQuery;

        /// <summary>
        /// Query to get documents based on a latitude and longitude coordinate.
        /// </summary>
        private static IQuery _getGeoLocationDocumentsByCoordinates =
            Select.From<geolocitemdata>()
            .Where.Column(geolocitemdata.Columns.GEOLONGITUDE)
            .Equals.Value.And.Column(geolocitemdata.Columns.GEOLATITUDE)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// query to get geolocation dataobjects of Doctype
        /// </summary>
        private static IQuery _getGeoLocationByDocumentTypeIdQuery =
            Select.From<geolocitemdata>()
            .InnerJoin<itemdata>()
            .On.Column(geolocitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// query to get the geolocation dataobjects count of Doctype
        /// </summary>
        private static IQuery _getGeoLocationCountByDocumentTypeIdCountQuery =
            Select.Columns(FunctionExtensions.SQLCountOf(geolocitemdata.Columns.ITEMNUM)).From<geolocitemdata>()
            .InnerJoin<itemdata>()
            .On.Column(geolocitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Querty to get documents in a coordinate range intersected with a document type.
        /// </summary>
        private static IQuery _getGeoLocationDocumentsByCoordinateRangeAndDocType =
            Select.From<geolocitemdata>()
            .InnerJoin<itemdata>()
            .On.Column(geolocitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(geolocitemdata.Columns.GEOLONGITUDE)
            .GreaterThanEquals.Value.And.Column(geolocitemdata.Columns.GEOLATITUDE).
            GreaterThanEquals.Value.And.Column(geolocitemdata.Columns.GEOLONGITUDE).
            LessThanEquals.Value.And.Column(geolocitemdata.Columns.GEOLATITUDE)
            .LessThanEquals.Value.And.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;
    }
}
