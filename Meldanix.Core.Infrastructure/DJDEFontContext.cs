/*
 * Reads the bitmap font rows for one named font set from the database, through a DatabaseContext
 * that is either passed in or built from a data source name. GetFontList runs one prebuilt static
 * query and maps each returned row to a bitmapfont object.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class DJDEFontContext : IDJDEFontContext
    {
        private DatabaseContext _context;

        internal DJDEFontContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IDJDEFontContext Create(string dataSource)
        {
            return Create(new DatabaseContext(dataSource));
        }

        public static IDJDEFontContext Create(DatabaseContext context)
        {
            return new DJDEFontContext(context);
        }

        public IEnumerable<bitmapfont> GetFontList(string name)
        {
            return _context.Execute(_query, name)
                           .Select(x => x.GetDataObject<bitmapfont>());
        }

        /// <summary>
        /// Built once for the class and shared by every instance. Its single Value placeholder
        /// takes the font set name, and the matching rows come back in ascending SEQNUM order.
        /// </summary>
        private static IQuery _query = Select
                                        .From<bitmapfont>()
                                        .Where.Column(bitmapfont.Columns.FONTSETNAME).Equals.Value
                                        .OrderAscendingBy.Column(bitmapfont.Columns.SEQNUM)
                                        .EndQuery;
    }
}
