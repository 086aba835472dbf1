/*
 * Looks up filetype rows, either the full list sorted ascending by FILETYPESTR or one row by
 * FILETYPENUM. Create either builds a DatabaseContext from a data source name or takes one that is
 * passed in. The queries are static fields built once.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class FileTypeContext : IFileTypeContext
    {
        private DatabaseContext _context;

        internal FileTypeContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IFileTypeContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IFileTypeContext Create(DatabaseContext context)
        {
            return new FileTypeContext(context);
        }

        private static IQuery _getFileType = Select
            .From<filetype>()
            .Where.Column(filetype.Columns.FILETYPENUM).Equals.Value
            .EndQuery;

        private static IQuery _getAllFileTypeList = Select
            .From<filetype>()
            .OrderAscendingBy.Column(filetype.Columns.FILETYPESTR)
            .EndQuery;

        /// <summary>
        /// The order is set by the query, ascending by FILETYPESTR, and rows are mapped only as the
        /// caller enumerates.
        /// </summary>
        public IEnumerable<filetype> GetFileTypes()
        {
            return _context.Execute(_getAllFileTypeList)
                .Select(x => x.GetDataObject<filetype>());
        }

        /// <summary>
        /// Returns the first row whose FILETYPENUM equals id, or the type's default when no row
        /// matches; if several rows match, only the first is kept.
        /// </summary>
        public filetype GetFileType(long id)
        {
            return _context.Execute(_getFileType, id)
                .Select(x => x.GetDataObject<filetype>()).FirstOrDefault();
        }
    }
}
