/*
 * Reads and writes geolocation rows tied to documents through static prepared queries, and each
 * call runs on a fresh data operation from the base class. Coordinates arrive as doubles, and
 * ConvertDoubleCoordToLong multiplies them by one million and rounds them to whole numbers before
 * every coordinate query, so they are compared as integers in millionths. Save chooses insert or
 * update from the ID. Lookups run by document, document list, exact point, bounding box or
 * document type, and the document-type lookups join to itemdata and then count or page their rows
 * in memory.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data Access for GeoLocation
    /// </summary>
    /// <seealso cref="Meldanix.Data.DataAccessBase" />
    internal class GeoLocationDataAccess : DataAccessBase, IGeoLocationDataAccess
    {
        private Session _session;
        private string _datasourceName;

        /// <summary>
        /// Keeps the data source name so that Save can read the data source clock when a new row
        /// has no timestamp.
        /// </summary>
        internal GeoLocationDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Takes the data source name from the session, so session must not be null, because the
        /// base call dereferences it before this body runs.
        /// </summary>
        public GeoLocationDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        /// <summary>
        /// Save GeoLocation.
        /// </summary>
        /// <param name="geolocation">GeoLocation to save.</param>
        public void Save(GeoLocation geolocation)
        {
            // IDs below 1, including the default 0, are rejected before any data operation is
            // created, so nothing is written.
            if (geolocation.DocumentID < 1)
            {
                throw new Exception("A valid Document ID is required to store a GeoLocation.");
            }

            DataOperation op = NewDataOperation();
            // An ID of 0 marks a row that has not been stored yet; any other value, negative ones
            // included, goes to the update branch.
            if (geolocation.ID == 0)
            {
                geolocation.IsNew = true;
                // A timestamp supplied by the caller is kept as it is, without truncation.
                if (!geolocation.Timestamp.HasValue)
                {
                    var now = DataSource.GetDataSourceTime(_datasourceName);
                    // Drops sub-second ticks and keeps Kind. For example, 10:15:07.734 leaves a
                    // remainder of 7,340,000 ticks against TicksPerSecond of 10,000,000, so it
                    // becomes 10:15:07.000.
                    geolocation.Timestamp = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, now.Kind);
                }
                op.Insert(geolocation);
            }
            else
            {
                // Limits the update to the row whose GEOLOCATIONNUM equals the object's ID.
                var where = new WhereClause();
                where.Add(geolocitemdata.Columns.GEOLOCATIONNUM, geolocation.ID);
                op.Update(geolocation, where);
            }
        }

        /// <summary>
        /// Get GeoLocation from Document ID.
        /// </summary>
        /// <param name="DocID">The document identifier.</param>
        /// <returns>
        /// GeoLocationList containing document geolocation info
        /// </returns>
        public GeoLocationList GetGeoLocationFromDocID(long DocID)
        {
            return _getGeoLocationForDocument.ExecuteListAs<GeoLocationList>(NewDataOperation(), DocID);
        }

        /// <summary>
        /// Get GeoLocation from Document IDs.
        /// </summary>
        /// <param name="docIDs">IEnumerable of Document IDs.</param>
        /// <returns>GeoLocationList containing document geolocation info</returns>
        public GeoLocationList GetGeoLocationFromDocIDs(IEnumerable<long> docIDs)
        {
            var geoLocationList = new GeoLocationList();

            // Each group from Slice(512) becomes one IN query with its own data operation, and its
            // results are appended in group order.
            foreach (IEnumerable<long> group in docIDs.Slice(512))
            {
                var inClauseList = new InClauseList(group);
                geoLocationList.AddRange(_getGeoLocationForDocumentByIDs.ExecuteListAs<GeoLocationList>(NewDataOperation(), inClauseList));
            }
            return geoLocationList;
        }

        /// <summary>
        /// Gets the geolocations from coordinate range.
        /// </summary>
        /// <param name="longitudeMinX"> Longitude min X.</param>
        /// <param name="latitudeMinY">Latitude min Y</param>
        /// <param name="longitudeMaxX"> Longitude max X</param>
        /// <param name="latitudeMaxY"> Latitude max Y</param>
        /// <returns></returns>
        public GeoLocationList GetGeolocationsFromCoordinateRange(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY)
        {
            // All four bounds are scaled the same way as stored coordinates; for example, a
            // latitude of 52.5200066 gives 52520006.6, which rounds to 52520007.
            long longitudeMinXLongFormat = ConvertDoubleCoordToLong(longitudeMinX);
            long latitudeMinYLongFormat = ConvertDoubleCoordToLong(latitudeMinY);
            long longitudeMaxXLongFormat = ConvertDoubleCoordToLong(longitudeMaxX);
            long latitudeMaxYLongFormat = ConvertDoubleCoordToLong(latitudeMaxY);

            // Argument order must match the placeholders: min longitude, min latitude, max
            // longitude, max latitude. Bounds are inclusive, and a min greater than its max
            // matches no rows.
            return _getGeoLocationDocumentsByCoordinateRange.ExecuteListAs<GeoLocationList>(NewDataOperation(),
                longitudeMinXLongFormat,
                latitudeMinYLongFormat,
                longitudeMaxXLongFormat,
                latitudeMaxYLongFormat);
        }

        public GeoLocationList GetGeolocationsFromCoordinateRangeAndDocType(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY, long documentTypeId)
        {
            long longitudeMinXLongFormat = ConvertDoubleCoordToLong(longitudeMinX);
            long latitudeMinYLongFormat = ConvertDoubleCoordToLong(latitudeMinY);
            long longitudeMaxXLongFormat = ConvertDoubleCoordToLong(longitudeMaxX);
            long latitudeMaxYLongFormat = ConvertDoubleCoordToLong(latitudeMaxY);

            // The join yields aggregate rows, so the loop below builds each GeoLocation from the
            // geolocitemdata part of a row.
            IEnumerable<AggregateDataObject> objs =  _getGeoLocationDocumentsByCoordinateRangeAndDocType.ExecuteList(NewDataOperation(),
                longitudeMinXLongFormat,
                latitudeMinYLongFormat,
                longitudeMaxXLongFormat,
                latitudeMaxYLongFormat,
                documentTypeId);

            GeoLocationList list = new GeoLocationList();
            foreach (var obj in objs)
            {
                list.Add(new GeoLocation(obj.GetDataObject<geolocitemdata>(null)));
            }

            return list;
        }

        /// <summary>
        /// Gets the geo location documents by coordinates.
        /// </summary>
        /// <param name="longitudeX">The longitude X. </param>
        /// <param name="latitudeY">The latitude Y. </param>
        /// <returns>The GeoLocationDocumentsByCoordinate.</returns>
        public GeoLocationList GetGeoLocationsFromCoordinates(double longitudeX, double latitudeY)
        {
            long longitudeXLongFormat = ConvertDoubleCoordToLong(longitudeX);
            long latitudeYLongFormat = ConvertDoubleCoordToLong(latitudeY);
            // Both scaled values are compared by equality, so a stored point is found only if it
            // rounds to the same millionth as the inputs.
            return _getGeoLocationDocumentsByCoordinates.ExecuteListAs<GeoLocationList>(NewDataOperation(),
                longitudeXLongFormat,
                latitudeYLongFormat);
        }

        /// <summary>
        /// Gets the number of Geolocations from a Document Type.
        /// </summary>
        /// <param name="documentTypeId">the document type ID</param>
        /// <returns>number of Geolocations from a Document Type</returns>
        public long GetGeoLocationCountByDocumentTypeId(long documentTypeId)
        {
            long count = 0;

            // A type ID of 0 or less returns 0 without querying; otherwise every matching row is
            // fetched and counted in memory.
            if (documentTypeId > 0)
            {
                count = _getGeoLocationByDocumentTypeIdQuery.ExecuteList(NewDataOperation(), documentTypeId).Count();
            }

            return count;
        }

        /// <summary>
        /// Gets a list of Geolocations from a Document Type.
        /// </summary>
        /// <param name="documentTypeId">the document type ID</param>
        /// <param name="startRow">the offset</param>
        /// <param name="endRow">the limit</param>
        /// <returns>list of GeoLocations from a Document Type</returns>
        public GeoLocationList GetAllGeoLocationsForDocumentTypeId(long documentTypeId, long startRow, long endRow)
        {
            // Fetches every matching row; paging happens in the loop below, not in the query.
            IEnumerable<AggregateDataObject> result = _getGeoLocationByDocumentTypeIdQuery.ExecuteList(NewDataOperation(), documentTypeId);
            GeoLocationList geolocationList = new GeoLocationList();
            long count = 0;

            foreach (AggregateDataObject obj in result)
            {
                // startRow is an inclusive zero-based position and endRow is exclusive, so
                // startRow 10 and endRow 20 yield positions 10 to 19. An endRow of 0, or any
                // endRow below startRow, returns nothing. A negative endRow is never reached, so
                // rows run to the end.
                if (endRow == count)
                {
                    break;
                }

                if (count >= startRow)
                {
                    geolocationList.Add(new GeoLocation(obj.GetDataObject<geolocitemdata>(null)));
                }

                count++;
            }

            return geolocationList;
        }

        public bool Delete(GeoLocation dataObject)
        {
            return base.Delete(dataObject);
        }

        /// <summary>
        /// Convert.ToInt64 rounds to the nearest integer, sends halves to the even neighbour, and
        /// throws OverflowException for values outside the long range.
        /// </summary>
        private long ConvertDoubleCoordToLong(double coordinate)
        {
            return Convert.ToInt64(coordinate * 1000000);
        }

        // --------------------
        // Prepared Queries
        // --------------------
        private static IQuery _getGeoLocationForDocument =
            Select
                .From<geolocitemdata>()
                .Where.Column(geolocitemdata.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The IN list is bound from the InClauseList built for each group in
        /// GetGeoLocationFromDocIDs.
        /// </summary>
        private static IQuery _getGeoLocationForDocumentByIDs =
            Select
                .From<geolocitemdata>()
                .Where.Column(geolocitemdata.Columns.ITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// These static queries are built once and shared by every instance; each Value placeholder
        /// is filled by position from the arguments passed at execution.
        /// </summary>
        private static IQuery _getGeoLocationDocumentsByCoordinateRange =
            Select
                .From<geolocitemdata>()
                .Where.Column(geolocitemdata.Columns.GEOLONGITUDE).GreaterThanEquals.Value
                .And.Column(geolocitemdata.Columns.GEOLATITUDE).GreaterThanEquals.Value
                .And.Column(geolocitemdata.Columns.GEOLONGITUDE).LessThanEquals.Value
                .And.Column(geolocitemdata.Columns.GEOLATITUDE).LessThanEquals.Value
            .EndQuery;

        private static IQuery _getGeoLocationDocumentsByCoordinates =
            Select
                .From<geolocitemdata>()
                .Where.Column(geolocitemdata.Columns.GEOLONGITUDE).Equals.Value
                .And.Column(geolocitemdata.Columns.GEOLATITUDE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Joins itemdata to filter by ITEMTYPENUM and has no ordering clause, so the positions
        /// used for paging follow whatever order the data source returns.
        /// </summary>
        private static IQuery _getGeoLocationByDocumentTypeIdQuery =
            Select
            .From<geolocitemdata>()
            .InnerJoin<itemdata>().On.Column(geolocitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses the same inclusive box as the coordinate-range query, with the item type as the
        /// fifth and last placeholder.
        /// </summary>
        private static IQuery _getGeoLocationDocumentsByCoordinateRangeAndDocType =
            Select
                .From<geolocitemdata>()
                .InnerJoin<itemdata>().On.Column(geolocitemdata.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                .Where.Column(geolocitemdata.Columns.GEOLONGITUDE).GreaterThanEquals.Value
                .And.Column(geolocitemdata.Columns.GEOLATITUDE).GreaterThanEquals.Value
                .And.Column(geolocitemdata.Columns.GEOLONGITUDE).LessThanEquals.Value
                .And.Column(geolocitemdata.Columns.GEOLATITUDE).LessThanEquals.Value
                .And.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;
    }
}
