using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Handles fetching information about what file types are acceptable
    /// to import in the system
    /// </summary>
    public class AllowedFileTypeContext : IAllowedFileTypeContext
    {
        /// <summary>
        /// All queries in this class go through this context, which is supplied by the caller or by
        /// Create.
        /// </summary>
        private DatabaseContext _context;

        internal AllowedFileTypeContext(DatabaseContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="dataSourceName">The name of the ApplicationServer this context is connecting to</param>
        /// <returns>`new AllowedFileTypeContext`</returns>
        public static IAllowedFileTypeContext Create(string dataSourceName)
        {
            // Opens a new DatabaseContext for the named data source and delegates to the overload
            // below.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="context">The database context being used to query the database</param>
        public static IAllowedFileTypeContext Create(DatabaseContext context)
        {
            return new AllowedFileTypeContext(context);
        }

        /// <summary>
        /// Returns all item types which are allowed to be <see cref="itemtypexfiletype.Columns.FILETYPE">imported</see>.
        /// </summary>
        /// <returns>
        /// A collection of all rows in the <see cref="itemtypexfiletype">itemtypexfiletype</see> table
        /// </returns>
        public IEnumerable<itemtypexfiletype> GetAllowedFileTypes()
        {
            // Lazily enumerated, so the query and mapping run again on each enumeration.
            return _context.Execute(_getAllowedFileTypeScript)
                .Select(x => x.GetDataObject<itemtypexfiletype>());
        }

        // Select * From itemtypexfiletype ORDER BY itemtypenum ASC
        static IQuery _getAllowedFileTypeScript
            = Select.From<itemtypexfiletype>()
            .OrderAscendingBy.Column(itemtypexfiletype.Columns.ITEMTYPENUM)
            .EndQuery;
    }
}
