/*
 * Wraps a DatabaseContext to read and insert deploymentfiles rows. One prebuilt query selects rows
 * by DEPLOYMENTID, and inserts go straight to the context.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class DeploymentFileContext : IDeploymentFileContext
    {
        private DatabaseContext _context;

        internal DeploymentFileContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IDeploymentFileContext Create(string datasource)
        {
            return Create(new DatabaseContext(datasource));
        }

        public static IDeploymentFileContext Create(DatabaseContext context)
        {
            return new DeploymentFileContext(context);
        }

        /// <summary>
        /// Selects the rows whose DEPLOYMENTID equals app, with no ordering; mapping runs when the
        /// caller enumerates.
        /// </summary>
        public IEnumerable<deploymentfiles> MaxValueLookup(long app)
        {
            return _context.Execute(_maxValueLookup, app).Select(x => x.GetDataObject<deploymentfiles>());
        }


        /// <summary>
        /// Asks the context not to fail on a constraint violation and returns its bool result.
        /// </summary>
        public bool InsertDeploymentDocument(deploymentfiles df)
        {
            return _context.Insert(df, failOnConstraintViolation: false);
        }


        private static readonly IQuery _maxValueLookup = Select.From<deploymentfiles>()
            .Where.Column(deploymentfiles.Columns.DEPLOYMENTID).Equals.Value.EndQuery;
    }
}
