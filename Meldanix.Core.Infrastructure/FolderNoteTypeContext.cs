/*
 * Lists folder note templates (foldnotetempl rows) sorted ascending by FOLDNOTETPLNAME, through a
 * DatabaseContext that Create either builds from a data source name or takes as given. The query
 * is a static field built once, and rows are mapped to objects lazily as the caller enumerates.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class FolderNoteTypeContext : IFolderNoteTypeContext
    {
        private DatabaseContext _context;

        /// <summary>
        /// The constructor is internal, so code outside the assembly gets instances only through
        /// these overloads.
        /// </summary>
        public static IFolderNoteTypeContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IFolderNoteTypeContext Create(DatabaseContext context)
        {
            return new FolderNoteTypeContext(context);
        }

        internal FolderNoteTypeContext(DatabaseContext context)
        {
            _context = context;
        }

        private static IQuery _getFolderNoteTypes = Select
            .From<foldnotetempl>()
            .OrderAscendingBy.Column(foldnotetempl.Columns.FOLDNOTETPLNAME)
            .EndQuery;

        public IEnumerable<foldnotetempl> GetFolderNoteTypes()
        {
            return _context.Execute(_getFolderNoteTypes)
                .Select(x => x.GetDataObject<foldnotetempl>());
        }
    }
}
