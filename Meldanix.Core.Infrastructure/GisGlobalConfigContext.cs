/*
 * Reads the GIS global configuration through a DatabaseContext supplied by either Create factory:
 * GetGisGlobalConfig runs one shared static query for rows whose GISGLOBALCFGNUM exceeds a
 * constant, and returns the first row mapped to gisglobalconfig, or the default when no row
 * matches.
 */
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class GisGlobalConfigContext : IGisGlobalConfigContext
    {
        private DatabaseContext _context;
        internal GisGlobalConfigContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IGisGlobalConfigContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IGisGlobalConfigContext Create(DatabaseContext context)
        {
            return new GisGlobalConfigContext(context);
        }

        public gisglobalconfig GetGisGlobalConfig()
        {
            return _context.Execute(_getGisGlobalConfigQuery).Select(x => x.GetDataObject<gisglobalconfig>()).FirstOrDefault();
        }

        /// <summary>
        /// Declared above the query because static field initializers run in textual order, so the
        /// query is built after this field is set.
        /// </summary>
        private static long _gisglobalcfgnumVal = 0;

        private static IQuery _getGisGlobalConfigQuery =
            Select
                .From<gisglobalconfig>()
                .Where.Column(gisglobalconfig.Columns.GISGLOBALCFGNUM).GreaterThan.ConstantValue(_gisglobalcfgnumVal)
                .EndQuery;
    }
}
