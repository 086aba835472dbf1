using Meldanix.Data;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// A standard implementation of the factory to generate instances of <see cref="IUnitySchedulerDataAccess"/>.
    /// </summary>
    internal class UnitySchedulerDataAccessFactory : IUnitySchedulerDataAccessFactory
    {
        /// <summary>
        /// Creates an instance of <see cref="IUnitySchedulerDataAccess"/> using the provided <see cref="DatabaseContext"/>.
        /// </summary>
        public IUnitySchedulerDataAccess Create(DatabaseContext dataSourceName)
        {
            // Each call builds a new data access object over the given database context.
            return new UnitySchedulerDataAccess(dataSourceName);
        }
    }
}
