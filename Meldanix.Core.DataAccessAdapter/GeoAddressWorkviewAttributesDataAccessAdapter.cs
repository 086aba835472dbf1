/*
 * Reads and writes GIS address settings for workview classes through an injected context. The
 * attribute lists are converted with both the session and its data source name. The class
 * configuration row is returned without conversion. Writes map domain attributes to the
 * geoaddwvattributes row type before calling the context.
 */
using Meldanix.Core.GIS.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// The only constructor takes a session, so every instance has one.
    /// </summary>
    internal class GeoAddressWorkviewAttributesDataAccessAdapter : IGeoAddressWorkviewAttributesDataAccess
    {
        #region Class Member Declarations
        private string _dataSourceName;
        private Session _session;
        private IGeoAddressWorkviewAttributesContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal GeoAddressWorkviewAttributesDataAccessAdapter(Session session, IGeoAddressWorkviewAttributesContext context)
        {
            // Reading DataSourceName here requires a non-null session.
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }
        #endregion Constructors

        #region Methods


        /// <summary>
        /// Method GetGisWorkviewConfig
        /// </summary>
        public GeoAddressWorkviewAttributesList GetGisWorkviewConfig(long classId)
        {
            return _context.GetGisWorkviewConfig(classId).ConvertTo<geoaddwvattributes, GeoAddressWorkviewAttributesList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Method GetWorkViewClassConfigObject
        /// </summary>
        public rmclass GetWorkViewClassConfigObject(long classId)
        {
           // The rmclass data row is returned exactly as the context gives it, with no domain
           // conversion.
           return _context.GetWorkViewClassConfigObject(classId); 
        }

        /// <summary>
        /// Method Delete
        /// </summary>
        public Boolean Delete(GeoAddressWorkviewAttributes geoaddwvattributes)
        {
            // Any positive result counts as success. For example, 3 gives true and 0 gives false.
            return _context.DeleteGeoAddwvAttributes(geoaddwvattributes.As<GeoAddressWorkviewAttributes, geoaddwvattributes>()) > 0;
        }

        /// <summary>
        /// Method Insert
        /// </summary>
        public Boolean Insert(GeoAddressWorkviewAttributes geoaddwvattributes)
        {
            return _context.InsertGeoAddwvAttributes(geoaddwvattributes.As<GeoAddressWorkviewAttributes, geoaddwvattributes>());
        }

        /// <summary>
        /// Method Update
        /// </summary>
        public Int64 Update(GeoAddressWorkviewAttributes geoaddwvattributes)
        {
            // The context's Int64 result is returned unchanged.
            return _context.UpdateGeoAddwvAttributes(geoaddwvattributes.As<GeoAddressWorkviewAttributes, geoaddwvattributes>());
        }

        #endregion Methods

    }
}
