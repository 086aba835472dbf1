/*
 * Supplies the database access used by GeoAddressWorkviewAttributes. A lazily built singleton
 * registry hands out a factory: either one injected through InitializeFactory or a default one.
 * The factory creates a data access object bound to a session. That object selects a class's
 * attribute rows in sequence order, selects the class's rmclass record, and inserts, updates or
 * deletes single rows through the base class.
 */
using System;
using Meldanix;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Schema = FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Registry used to initialize the geocode DataAccess object
    /// </summary>
    public class GeoAddressWorkviewAttributesDataAccessRegistry
    {
        /// <summary>
        /// Null until InitializeFactory is called; until then, GetService falls back to the default
        /// factory.
        /// </summary>
        private IGeoAddressWorkviewAttributesDataAccessFactory _factory;
        /// <summary>
        /// Lazy&lt;T&gt; builds the single registry on first access to Instance, and with this
        /// constructor only one thread runs the factory delegate.
        /// </summary>
        private static Lazy<GeoAddressWorkviewAttributesDataAccessRegistry> _instance = new Lazy<GeoAddressWorkviewAttributesDataAccessRegistry>(() =>
        {
            return new GeoAddressWorkviewAttributesDataAccessRegistry();
        });

        /// <summary>
        /// GeoAddressWorkviewAttributesDataAccess registry instance.
        /// </summary>
        public static GeoAddressWorkviewAttributesDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Private, so the Lazy field is the only way to get an instance.
        /// </summary>
        private GeoAddressWorkviewAttributesDataAccessRegistry() 
        { 
        }

        /// <summary>
        /// Method used to initialize GeoAddressWorkviewAttributesDataAccess Factory.
        /// </summary>
        /// <param name="factory">GeoAddressWorkviewAttributesDataAccess factory.</param>
        public void InitializeFactory(IGeoAddressWorkviewAttributesDataAccessFactory factory)
        {
            // Replaces any factory set earlier; passing null brings back the default fallback in
            // GetService.
            _factory = factory;
        }

        /// <summary>
        /// Method Describing to Get GeoAddressWorkviewAttributesDataAccess Factory.
        /// </summary>
        /// <returns>IGeoAddressWorkviewAttributesDataAccessFactory.</returns>
        internal IGeoAddressWorkviewAttributesDataAccessFactory GetService()
        {
            // When no factory has been injected, a new default factory is created on every call,
            // and it builds GeoAddressWorkviewAttributesDataAccess objects.
            return _factory ?? new GeoAddressWorkviewAttributesDataAccessFactory();
        }
    }

    /// <summary>
    /// GeoAddressWorkviewAttributesDataAccessFactory class.
    /// </summary>
    internal class GeoAddressWorkviewAttributesDataAccessFactory : IGeoAddressWorkviewAttributesDataAccessFactory
    {
        /// <summary>
        /// Create IGeoAddressWorkviewAttributesDataAccess object.
        /// </summary>
        /// <param name="session">The system session.</param>
        /// <returns>IGeoAddressWorkviewAttributesDataAccess.</returns>
        public IGeoAddressWorkviewAttributesDataAccess Create(Session session)
        {
            return new GeoAddressWorkviewAttributesDataAccess(session);
        }
    }

    public class GeoAddressWorkviewAttributesDataAccess : DataAccessBase, IGeoAddressWorkviewAttributesDataAccess
    {
        private Session _session;

        /// <summary>
        /// The base class receives only the data source name; the full session is kept for
        /// OnSessionAttach.
        /// </summary>
        internal GeoAddressWorkviewAttributesDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Puts this object's session on the session state object passed in.
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        public GeoAddressWorkviewAttributesList GetGisWorkviewConfig(long classId)
        {
            WhereClause wc = new WhereClause();
            // Returns every row for the class, sorted by ascending seqnum, which ConvertCommon
            // relies on to keep display order.
            wc.Add(Schema.geoaddwvattributes.Columns.CLASSID.QualifiedName, classId, Operator.Equal);

            OrderClause oc = new OrderClause();
            oc.Add(Schema.geoaddwvattributes.Columns.SEQNUM.QualifiedName, OrderType.Ascending);
            return NewDataOperation().SelectList<GeoAddressWorkviewAttributesList>(wc, oc);
        }

        public rmclass GetWorkViewClassConfigObject(long classId)
        {
            WhereClause wc = new WhereClause();
            wc.Add(Schema.rmclass.Columns.CLASSID.QualifiedName, classId, Operator.Equal);

            OrderClause oc = new OrderClause();
            oc.Add(Schema.rmclass.Columns.CLASSID.QualifiedName, OrderType.Ascending);
            // Filters rmclass on the class ID and returns a single record.
            return NewDataOperation().Select<rmclass>(wc, oc);
        }
        
        public bool Insert(GeoAddressWorkviewAttributes geoaddwvattributes)
        {
            // Insert, Update and Delete pass the row straight to the generic base methods; Update
            // returns a long count while the other two return a flag.
            return base.Insert<GeoAddressWorkviewAttributes>(geoaddwvattributes);
        }

        public long Update(GeoAddressWorkviewAttributes geoaddwvattributes)
        {
            return base.Update<GeoAddressWorkviewAttributes>(geoaddwvattributes);
        }

        public bool Delete(GeoAddressWorkviewAttributes geoaddwvattributes)
        {
            return base.Delete<GeoAddressWorkviewAttributes>(geoaddwvattributes);
        }
    }
}
