using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Class that allows accessing the database for GISFeatureLayerData objects.
    /// </summary>
    public class GisEsriFeatureLayerContext : IGisEsriFeatureLayerContext
    {
        /// <summary>
        /// Database Context
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Creates a new GISFeatureLayerContext.
        /// </summary>
        /// <param name="context">The database context to use.</param>
        internal GisEsriFeatureLayerContext(DatabaseContext context)
        {
            // This is the single data source for both feature layer rows and their field rows.
            _context = context;
        }

        /// <summary>
        /// Creates a new GISFeatureLayerContext.
        /// </summary>
        /// <param name="dataSourceName">workview data source name</param>
        public static IGisEsriFeatureLayerContext Create(string dataSourceName)
        {
            // A new DatabaseContext is built on the named data source for this instance.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates a new GISFeatureLayerContext.
        /// </summary>
        /// <param name="context">The database context to use.</param>
        public static IGisEsriFeatureLayerContext Create(DatabaseContext context)
        {
            // The context is stored as is, so any transaction or connection state it carries is
            // shared with the caller.
            return new GisEsriFeatureLayerContext(context);
        }

        /// <summary>
        /// Method that gets all GISEsriFeatureLayers
        /// </summary>
        /// <returns>A list of gisesrifeaturelayer</returns>
        public IEnumerable<gisesrifeaturelayer> GetAllGisEsriFeatureLayer()
        {
            // The rows come back ordered by GISESRIFTRLAYRNUM ascending, which gives callers a
            // stable layer order.
            return _context.Execute(_getAllGisEsriFeatureLayer).
                Select(x => x.GetDataObject<gisesrifeaturelayer>());
        }

        /// <summary>
        /// Method that gets all Feature Layer Fields
        /// </summary>
        /// <param name="id">Item id</param>
        /// <returns>A list of fields that belong to the Feature Layer</returns>
        public IEnumerable<gisesrifeaturelayerfld> GetFeatureLayerFields(long id)
        {
            // Only fields whose GISESRIFTRLAYRNUM equals the id are returned. An unknown id gives
            // an empty sequence.
            return _context.Execute(_getFeatureLayerFields, id).
             Select(x => x.GetDataObject<gisesrifeaturelayerfld>());
        }

        /// <summary>
        /// Method that gets the gisesrifeaturelayer
        /// </summary>
        /// <param name="featureLayerId">Id of the gisesrifeaturelayer</param>
        /// <returns>A single according to the id</returns>
        public gisesrifeaturelayer GetGisEsriFeatureLayer(long featureLayerId)
        {
            // The filter is on the key column, so at most one row is expected. The method returns
            // null when no layer has that id.
            return _context.Execute(_getGisEsriFeatureLayer, featureLayerId).
             Select(x => x.GetDataObject<gisesrifeaturelayer>()).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the record from the gisesrifeaturelayer table with the specified id.
        /// </summary>
        /// <param name="Id">ESRI feature layer identifier.</param>
        /// <returns>Number of records deleted.</returns>
        public long DeleteFeatureLayer(long Id)
        {
            // This removes only the gisesrifeaturelayer row. Field rows that reference the same
            // GISESRIFTRLAYRNUM are deleted separately through Delete(fld).
            return _context.Execute(_deleteFeatureLayerById, Id);
        }

        /// <summary>
        /// Removes the specified gisesrifeaturelayerfld object from the database.
        /// </summary>
        /// <param name="fld">The gisesrifeaturelayerfld object to delete.</param>
        /// <returns>The number of records deleted.</returns>
        public long Delete(gisesrifeaturelayerfld fld)
        {
            // Removes a single field row and returns the count the context reports.
            return _context.Delete(fld);
        }

        /// <summary>
        /// Method that inserts a new gisesrifeaturelayer
        /// </summary>
        /// <param name="dataobject">Record to be inserted</param>
        public bool InsertFeatureLayer(gisesrifeaturelayer dataobject)
        {
            // The boolean result is whatever the context reports for the insert.
            return _context.Insert(dataobject, false);
        }

        /// <summary>
        /// Method that inserts a new fields of a gisesrifeaturelayer
        /// </summary>
        /// <param name="dataobject">fields to be inserted</param>
        public bool InsertFeatureLayerFld(gisesrifeaturelayerfld dataobject)
        {
            // The field's GISESRIFTRLAYRNUM ties it to its layer, and it is what
            // GetFeatureLayerFields filters on.
            return _context.Insert(dataobject, false);
        }

        /// <summary>
        /// Method that updates a gisesrifeaturelayer
        /// </summary>
        /// <param name="dataobject">Record to be updated</param>
        public long UpdateFeatureLayer(gisesrifeaturelayer dataobject)
        {
            // Unlike the geolocation contexts, this relies on the context's own Update for the
            // data object and returns the affected row count.
            return _context.Update(dataobject);
        }

        /// <summary>
        /// Method that updates a fields of a gisesrifeaturelayer
        /// </summary>
        /// <param name="dataobject">fields to be updated</param>
        public long UpdateFeatureLayerFld(gisesrifeaturelayerfld dataobject)
        {
            // Uses the context's Update, with the same row count result as for layers.
            return _context.Update(dataobject);
        }

        #region database query definitions

        /// <summary>
        /// Query to get gisesrifeaturelayer
        /// </summary>
        private static IQuery _getGisEsriFeatureLayer =
            Select.From<gisesrifeaturelayer>()
            .Where.Column(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM)
            .Equals.Value
            .OrderAscendingBy.Column(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM)
            .EndQuery;

        /// <summary>
        /// Query to get all gisesrifeaturelayer
        /// </summary>
        private static IQuery _getAllGisEsriFeatureLayer =
            Select.From<gisesrifeaturelayer>()
            .OrderAscendingBy.Column(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM)
            .EndQuery;

        /// <summary>
        /// Query to get all fields of a gisesrifeaturelayer
        /// </summary>
        private static IQuery _getFeatureLayerFields =
            Select.From<gisesrifeaturelayerfld>()
            .Where.Column(gisesrifeaturelayerfld.Columns.GISESRIFTRLAYRNUM)
            .Equals.Value
            .OrderAscendingBy.Column(gisesrifeaturelayerfld.Columns.GISESRIFTRLAYRNUM)
            .EndQuery;

        /// <summary>
        /// Deletes the gisesrifeaturelayer record from the database.
        /// </summary>
        private static IModifierQuery _deleteFeatureLayerById = Delete<gisesrifeaturelayer>.Where.
            Column(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM).Equals.Value.EndQuery;

        #endregion
    }
}
