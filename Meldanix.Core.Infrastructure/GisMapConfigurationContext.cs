using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using StaticQuery = Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Data access for map configurations, their layers and the geocoder document types attached to
    /// each layer. All queries are static and shared by every instance; only the database context
    /// differs.
    /// </summary>
    public class GisMapConfigurationContext : IGisMapConfigurationContext
    {
        #region Fields

        private DatabaseContext _context;
        /// <summary>
        /// Filters and orders on the same column, so the order clause has no effect on which row
        /// GetGisMapConfiguration returns when several share a user group.
        /// </summary>
        private static IQuery _getGisMapConfigurationQuery = StaticQuery.Select.From<gismapconfig>()
            .Where.Column(gismapconfig.Columns.USERGROUPNUM).Equals.Value
            .OrderAscendingBy.Column(gismapconfig.Columns.USERGROUPNUM).EndQuery;

        /// <summary>
        /// Layers come back in ascending layer number order, so callers see them in insertion order
        /// only if layer numbers grow with each insert.
        /// </summary>
        private static IQuery _getGisMapConfigLayerListQuery = StaticQuery.Select.From<gismapconfiglayer>()
           .Where.Column(gismapconfiglayer.Columns.GISMAPCONFIGNUM).Equals.Value
           .OrderAscendingBy.Column(gismapconfiglayer.Columns.GISMAPCFGLAYERNUM).EndQuery;

        private static IQuery _getAllGisMapConfigurationQuery = StaticQuery.Select.From<gismapconfig>()
            .OrderAscendingBy.Column(gismapconfig.Columns.USERGROUPNUM).EndQuery;

        /// <summary>
        /// Document types are filtered by layer number, not by configuration number, so each layer
        /// is read separately.
        /// </summary>
        private static IQuery _getGisMapConfigLayerGeocodeDocTypesListQuery = StaticQuery.Select.From<geolocconfigdoctype>()
           .Where.Column(geolocconfigdoctype.Columns.GISMAPCFGLAYERNUM).Equals.Value
           .OrderAscendingBy.Column(geolocconfigdoctype.Columns.GEOLOCCFGDTNUM).EndQuery;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Internal so that callers go through Create and receive the interface rather than the
        /// concrete class.
        /// </summary>
        internal GisMapConfigurationContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates an instance of the Gis Map Configuration Context class
        /// </summary>
        /// <param name="dataSourceName">The name of the database to associate with</param>
        /// <returns>An interface for the Gis Map Configuration context class</returns>
        public static IGisMapConfigurationContext Create(
            string dataSourceName)
        {
            // Each call opens a new database context for the named data source; nothing is shared
            // between instances built this way.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates an instance of the Gis Map Configuration Context class
        /// </summary>
        /// <param name="context">The database context/connection to use</param>
        /// <returns>An interface for the Gis Map Configuration context class</returns>
        public static IGisMapConfigurationContext Create(
            DatabaseContext context)
        {
            return new GisMapConfigurationContext(context);
        }

        #endregion Constructors

        #region Public Members

        /// <summary>
        /// Inserts the GisMapConfiguration object to the database.
        /// </summary>
        /// <param name="dataobject">The GisMapConfiguration object to be Inserted to DB.</param>
        public void InsertGisMapConfiguration(gismapconfig dataobject)
        {
            // The second argument is false here for all three inserts, unlike the other contexts
            // in this layer, which call the one-argument overload.
            _context.Insert(dataobject, false);
        }

        /// <summary>
        /// Inserts the GisMapConfigLayer object to the database.
        /// </summary>
        /// <param name="dataobject">The GisMapConfigLayer object to be Inserted to DB.</param>
        public void InsertGisMapConfigLayer(gismapconfiglayer dataobject)
        {
            _context.Insert(dataobject, false);
        }

        /// <summary>
        /// Inserts the Geolocation Geocoder Document Type object to the database.
        /// </summary>
        /// <param name="dataobject">The Geolocation Geocoder Document Type object to be Inserted to DB.</param>
        public void InsertGeolocationGeocoderDocumentType(geolocconfigdoctype dataobject)
        {
            _context.Insert(dataobject, false);
        }

        /// <summary>
        /// Deletes the GisMapConfiguration which is being passed.
        /// </summary> 
        /// <param name="dataobject">The GisMapConfiguration object to be Deleted from the DB.</param>
        public void DeleteGisMapConfiguration(gismapconfig dataobject)
        {
            _context.Delete<gismapconfig>(dataobject);
        }

        /// <summary>
        ///  Deletes the GisMapConfigLayer which is being passed.
        /// </summary> 
        /// <param name="dataobject">The GisMapConfigLayer object to be Deleted from the DB.</param>
        public void DeleteGisMapConfigLayer(gismapconfiglayer dataobject)
        {
            _context.Delete<gismapconfiglayer>(dataobject);
        }

        /// <summary>
        /// Deletes the Geolocation Geocoder Document Type which is being passed.
        /// </summary> 
        /// <param name="dataobject">The Geolocation Geocoder Document Type object to be Deleted from the DB.</param>
        public void DeleteGeolocationGeocoderDocumentType(geolocconfigdoctype dataobject)
        {
            _context.Delete<geolocconfigdoctype>(dataobject);
        }

        /// <summary>
        /// Gets the GisMapConfiguration object.
        /// </summary>
        /// <param name="userGroupId">The id of the group for which the GisMapConfiguration object must be retrieved.</param>
        /// <returns>A GisMapConfiguration object.</returns>
        public gismapconfig GetGisMapConfiguration(long userGroupId)
        {
            // Returns null when the group has no configuration. The trailing cast only repeats the
            // element type and yields the same object.
            return _context.Execute(_getGisMapConfigurationQuery, userGroupId)
                  .Select(x => x.GetDataObject<gismapconfig>()).FirstOrDefault() as gismapconfig;
        }

        /// <summary>
        /// Gets a list of GisMapConfigLayer. 
        /// </summary>
        /// <param name="gismapcfglayernum">The id of the GisMapConfig object whose layers are retrieved</param>
        /// <returns>An enumerable list of GisMapConfigLayer objects</returns>
        public IEnumerable<gismapconfiglayer> GetGisMapConfigLayerList(long gismapcfglayernum)
        {
            // Deferred: the query runs when the result is enumerated, and again on each further
            // enumeration.
            return _context.Execute(_getGisMapConfigLayerListQuery, gismapcfglayernum)
                .Select(x => x.GetDataObject<gismapconfiglayer>());
        }

        /// <summary>
        /// Gets all GisMapConfigurations.
        /// </summary>
        /// <returns>An enumerable list of GisMapConfiguration objects</returns>
        public IEnumerable<gismapconfig> GetAllGisMapConfiguration()
        {
            return _context.Execute(_getAllGisMapConfigurationQuery).Select(x => x.GetDataObject<gismapconfig>());
        }

        /// <summary>
        /// Gets a list of Geolocation Geocoder Document Types
        /// </summary>
        /// <param name="gismapcfglayernum">The id of the GisMapConfigLayer object whose Geolocation Geocoder Document Types are retrieved</param>
        /// <returns>An enumerable list of Geolocation Geocoder Document Type objects</returns>
        public IEnumerable<geolocconfigdoctype> GetGisMapConfigLayerGeocodeDocTypesList(long gismapcfglayernum)
        {
            return _context.Execute(_getGisMapConfigLayerGeocodeDocTypesListQuery, gismapcfglayernum)
                .Select(x => x.GetDataObject<geolocconfigdoctype>());
        }

        #endregion Public Members
    }
}
