using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory to create <see cref="SystemDataAccessAdapter"/> objects.
    /// </summary>
    public class SystemDataAccessAdapterFactory : ISystemDataAccessFactory
    {
        /// <summary>
        /// Creates a <see cref="SystemDataAccessAdapter"/> object.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <returns><see cref="ISystemDataAccess"/> object</returns>
        public ISystemDataAccess Create(string dataSourceName)
        {
            // Each call builds a new system context for the named data source, so adapters do not
            // share a context.
            return Create(dataSourceName, SystemContext.Create(dataSourceName));
        }

        /// <summary>
        /// Creates a <see cref="SystemDataAccessAdapter"/> object with the passed in <see cref="ISystemContext"/> object.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="context">Context object which provides access to system schema</param>
        /// <returns><see cref="ISystemDataAccess"/> object</returns>
        public ISystemDataAccess Create(string dataSourceName, ISystemContext context)
        {
            // Passing the context in lets the caller choose which context the adapter reads system
            // data through.
            return new SystemDataAccessAdapter(dataSourceName, context);
        }
    }
}
