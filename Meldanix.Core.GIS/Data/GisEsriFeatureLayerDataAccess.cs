/*
 * Loads, saves and deletes ESRI feature layers together with their field rows, and lets callers
 * replace how the data access object is created. A process-wide registry holds an optional
 * factory; when none is set, GetService hands back a new default factory, which creates a
 * GisEsriFeatureLayerDataAccess for a given Session. Reads fetch the layer rows and then query the
 * fields of each layer. Writes handle the layer row and each of its fields, and deletes remove the
 * fields before the layer.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Registry to manage IGisEsriFeatureLayerDataAccessFactory instance lifetime
    /// </summary>
    public class GisEsriFeatureLayerDataAccessRegistry
    {
        /// <summary>
        /// Lazy with a factory delegate builds the single registry on first access to Instance, and
        /// by default only one thread runs the constructor.
        /// </summary>
        private static Lazy<GisEsriFeatureLayerDataAccessRegistry> _instance = new Lazy<GisEsriFeatureLayerDataAccessRegistry>(() => new GisEsriFeatureLayerDataAccessRegistry());

        private IGisEsriFeatureLayerDataAccessFactory _factory;

        public static GisEsriFeatureLayerDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private GisEsriFeatureLayerDataAccessRegistry() { }

        ///<inheritdoc cref="IGisEsriFeatureLayerDataAccessFactory"/>
        public void InitializeFactory(IGisEsriFeatureLayerDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// A factory set through InitializeFactory is returned as is; otherwise a new default
        /// factory is created on each call. Passing null to InitializeFactory brings back the
        /// default.
        /// </summary>
        internal IGisEsriFeatureLayerDataAccessFactory GetService()
        {
            return _factory ?? new GisEsriFeatureLayerDataAccessFactory();
        }
    }

    internal class GisEsriFeatureLayerDataAccessFactory : IGisEsriFeatureLayerDataAccessFactory
    {
        public IGisEsriFeatureLayerDataAccess Create(Session session)
        {
            return new GisEsriFeatureLayerDataAccess(session);
        }
    }

    internal class GisEsriFeatureLayerDataAccess : DataAccessBase, IGisEsriFeatureLayerDataAccess
    {
        private Session _session;
        /// <summary>
        /// A null session throws while reading DataSourceName for the base constructor.
        /// </summary>
        internal GisEsriFeatureLayerDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        private static readonly IModifierQuery<gisesrifeaturelayer> _deleteFeatureLayerById =
            Meldanix.Data.Delete<gisesrifeaturelayer>.Where.Column(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Returns null when no layer has this number; in that case no field query runs. A found
        /// layer gets its fields loaded before it is returned.
        /// </summary>
        public GisEsriFeatureLayer GetGisEsriFeatureLayer(long featureLayerId)
        {
            var where = new WhereClause();
            where.Add(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM, featureLayerId);
            var orderClause = new OrderClause();
            orderClause.Add(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM);
            var featureLayer = NewDataOperation().Select<GisEsriFeatureLayer>(where, orderClause);
            if (featureLayer != null)
            {
                var features = GetFeatureLayerFields(featureLayer);
                featureLayer.features = features;
            }
            return featureLayer;
        }

        /// <summary>
        /// Issues one extra field query for each layer returned, so the number of queries grows
        /// with the number of layers.
        /// </summary>
        public GisEsriFeatureLayerList GetAllGisEsriFeatureLayer()
        {
            var where = new WhereClause();
            var orderClause = new OrderClause();
            orderClause.Add(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM);
            var featureLayerList = NewDataOperation().SelectList<GisEsriFeatureLayerList>(where, orderClause);
            foreach (var featureLayer in featureLayerList)
            {
                var features = GetFeatureLayerFields(featureLayer);
                featureLayer.features = features;
            }

            return featureLayerList;
        }

        /// <summary>
        /// Matches field rows on the ID of the layer object passed in.
        /// </summary>
        public GisEsriFeatureLayerFldList GetFeatureLayerFields(GisEsriFeatureLayer featureLayer)
        {

            var flayrWhere = new WhereClause();
            flayrWhere.Add(gisesrifeaturelayerfld.Columns.GISESRIFTRLAYRNUM, featureLayer.ID);

            var orderClause = new OrderClause();
            orderClause.Add(gisesrifeaturelayer.Columns.GISESRIFTRLAYRNUM);

            return NewDataOperation().SelectList<GisEsriFeatureLayerFldList>(flayrWhere, orderClause);
        }

        /// <summary>
        /// The layer is inserted first, and each field then takes featureLayer.ID as its layer
        /// number before its own insert.
        /// </summary>
        public void InsertFeatureLayer(GisEsriFeatureLayer featureLayer)
        {
            Insert(featureLayer);
            foreach (GisEsriFeatureLayerFld layrFld in featureLayer.features)
            {
                layrFld.layerID = featureLayer.ID;
                this.Insert(layrFld);
            }
        }

        /// <summary>
        /// Updates the layer and then every field currently in its features collection; layerID on
        /// the fields is left as it is.
        /// </summary>
        public void UpdateFeatureLayer(GisEsriFeatureLayer featureLayer)
        {
            Update(featureLayer);
            foreach (GisEsriFeatureLayerFld layrFld in featureLayer.features)
            {
                this.Update(layrFld);
            }
        }

        /// <summary>
        /// Deletes each field object in features one at a time, then the layer row by its ID
        /// through the prebuilt query. It returns true whenever no call throws.
        /// </summary>
        public bool DeleteFeatureLayer(GisEsriFeatureLayer featureLayer)
        {
            foreach (GisEsriFeatureLayerFld layrFld in featureLayer.features)
            {
                this.Delete(layrFld);
            }

            bool ret = true;
            _deleteFeatureLayerById.Execute(NewDataOperation(), featureLayer.ID);
            return ret;
        }

    }
}
