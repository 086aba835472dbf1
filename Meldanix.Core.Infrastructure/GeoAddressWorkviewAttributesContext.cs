/*
 * Reads and maintains the geoaddwvattributes rows configured for a WorkView class, and looks up
 * that class's rmclass row, both keyed by CLASSID. Attribute rows come back ordered by SEQNUM,
 * while insert, update and delete pass a whole row object to the DatabaseContext. The constructor
 * is public, so instances can be built directly as well as through Create.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class GeoAddressWorkviewAttributesContext : IGeoAddressWorkviewAttributesContext
    {
        private DatabaseContext _context;

        public GeoAddressWorkviewAttributesContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IGeoAddressWorkviewAttributesContext Create(string dataSource)
        {
            return Create(new DatabaseContext(dataSource));
        }

        public static IGeoAddressWorkviewAttributesContext Create(DatabaseContext context)
        {
            return new GeoAddressWorkviewAttributesContext(context);
        }

        /// <summary>
        /// The query filters and sorts on the same CLASSID, so every matching row shares one sort
        /// key; GetWorkViewClassConfigObject keeps only the first row.
        /// </summary>
        private static IQuery _getWorkViewClassConfigObjectQuery = Select
            .From<rmclass>()
            .Where.Column(rmclass.Columns.CLASSID).Equals.Value
            .OrderAscendingBy.Column(rmclass.Columns.CLASSID)
            .EndQuery;

        private static IQuery _getGisWorkviewConfigQuery = Select
            .From<geoaddwvattributes>()
            .Where
                .Column(geoaddwvattributes.Columns.CLASSID).Equals.Value
            .OrderAscendingBy.Column(geoaddwvattributes.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Rows are ordered ascending by SEQNUM, and a class with no attributes yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<geoaddwvattributes> GetGisWorkviewConfig(long classId)
        {
            return _context.Execute(_getGisWorkviewConfigQuery, classId)
                .Select(x => x.GetDataObject<geoaddwvattributes>());
        }

        /// <summary>
        /// Returns the type's default when no rmclass row has this classId.
        /// </summary>
        public rmclass GetWorkViewClassConfigObject(long classId)
        {
            return _context.Execute(_getWorkViewClassConfigObjectQuery, classId)
                .Select(x => x.GetDataObject<rmclass>()).FirstOrDefault();
        }

        public long DeleteGeoAddwvAttributes(geoaddwvattributes geoAddwvAttributes)
        {
            return _context.Delete<geoaddwvattributes>(geoAddwvAttributes);
        }

        public bool InsertGeoAddwvAttributes(geoaddwvattributes geoAddwvAttributes)
        {
            return _context.Insert(geoAddwvAttributes, false);
        }

        public long UpdateGeoAddwvAttributes(geoaddwvattributes geoAddwvAttributes)
        {
            return _context.Update(geoAddwvAttributes);
        }
    }
}
