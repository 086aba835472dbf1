/*
 * Returns every fontstructure row, with no filter and in whatever order the database yields,
 * through a DatabaseContext that Create either builds from a data source name or takes as given.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class FontContext : IFontContext
    {
        private DatabaseContext _context;

        internal FontContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IFontContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IFontContext Create(DatabaseContext context)
        {
            return new FontContext(context);
        }

        /// <summary>
        /// The query takes no parameters, so it is built once as a static readonly field and shared
        /// by all instances.
        /// </summary>
        private static readonly IQuery _getAllFonts = Select
            .From<fontstructure>().EndQuery;

        public IEnumerable<fontstructure> GetFonts()
        {
            return _context.Execute(_getAllFonts)
                .Select(x => x.GetDataObject<fontstructure>());
        }
    }
}
