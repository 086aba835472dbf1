/*
 * Fetches the uflog entries for one document by matching its ID against ITEMNUM, selecting every
 * column. Create either builds or accepts the DatabaseContext, and the query is static, readonly
 * and built once.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class FormFieldLogContext : IFormFieldLogContext
    {
        private DatabaseContext _context;

        internal FormFieldLogContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IFormFieldLogContext Create(string dataSource)
        {
            return Create(new DatabaseContext(dataSource));
        }

        public static IFormFieldLogContext Create(DatabaseContext context)
        {
            return new FormFieldLogContext(context);
        }

        private static readonly IQuery _getDocumentFieldLogEntries
            = Select
                .Columns(new DatabaseColumn[] { uflog.Columns.All })
                .From<uflog>()
                .Where
                .Column(uflog.Columns.ITEMNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// documentid fills the query's single Value placeholder. An ID with no entries yields an
        /// empty sequence, and rows are mapped as the caller enumerates.
        /// </summary>
        public IEnumerable<uflog> GetLogEntries(long documentid)
        {
            return _context.Execute(_getDocumentFieldLogEntries, documentid)
                .Select(x => x.GetDataObject<uflog>());
        }
    }
}
