using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;
using System.Linq;
using FenteLor;


namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Implements the IEFormContext interface providing methods to dtelectronicform table.
    /// </summary>
    public class EFormContext : IEFormContext
    {
        // Holds the database context
        private DatabaseContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="EFormContext"/> class.
        /// </summary>
        /// <param name="context">The data source</param>
        internal EFormContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Factory method for creating a context.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source name. Null denotes default data source.</param>
        /// <returns>A new electronic form context</returns>
        public static IEFormContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Sets up a context around a database context.
        /// </summary>
        /// <param name="context">The data base context.</param>
        /// <returns>A new electronic form context that wraps the database context.</returns>
        public static IEFormContext Create(DatabaseContext context)
        {
            return new EFormContext(context);
        }

        /// <summary>
        /// Gets all electronic form definitions from the dtelectronicform table
        /// </summary>
        /// <returns>All electronic forms</returns>
        public IEnumerable<dtelectronicform> GetAllElectronicFormRevisions()
        {
            // Only rows with a nonzero form item number are returned, sorted by item type,
            // institution and revision, so all revisions of one form follow each other.
            return _context.Execute(_getAllElectronicFormRevisions).Select(x => x.GetDataObject<dtelectronicform>());
        }

        /// <summary>
        /// The zero comparison is a constant in the SQL, so this query takes no arguments.
        /// </summary>
        private static IQuery
            _getAllElectronicFormRevisions = Select.From<dtelectronicform>().Where.Column(dtelectronicform.Columns.FORMITEMNUM).NotEquals.ConstantValue(0)
            .OrderAscendingBy.Column(dtelectronicform.Columns.ITEMTYPENUM)
            .OrderAscendingBy.Column(dtelectronicform.Columns.INSTITUTION)
            .OrderAscendingBy.Column(dtelectronicform.Columns.ITREVNUM)
            .EndQuery;
    }
}
