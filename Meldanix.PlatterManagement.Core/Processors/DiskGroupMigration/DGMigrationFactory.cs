/*
 * Builds disk group migration components that all share the one session context given at
 * construction. Job producer, job processor, file processor and each file migration strategy are
 * constructed fresh on every call. The mount cache is instead requested from the session cache
 * under a fixed key, with its construction deferred to a lambda.
 */
using Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration.FileMigrationStrategies;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>Factory for disk group migration classes</summary>
    internal class DGMigrationFactory : IDGMigrationFactory
    {
        private IPMSessionContext _context;
        /// <summary>
        /// Used only to reach the session cache when the mount cache is requested.
        /// </summary>
        private IDependencyFactory _dependencyFactory;

        /// <summary>Constructor</summary>
        /// <param name="context">Context to use.</param>
        /// <param name="dependencyFactory">Dependency factory to use.</param>
        internal DGMigrationFactory(IPMSessionContext context, IDependencyFactory dependencyFactory)
        {
            _context = context;
            _dependencyFactory = dependencyFactory;
        }

        /// <inheritdoc />
        public IDGMigrationJobProducer GetJobProducer()
        {
            return new DGMigrationJobProducer(_context);
        }

        /// <inheritdoc />
        public IDGMigrationJobProcessor GetJobProcessor()
        {
            return new DGMigrationJobProcessor(_context);
        }

        /// <inheritdoc />
        public IDGMigrationFileProcessor GetFileProcessor()
        {
            return new DGMigrationFileProcessor(_context);
        }

        /// <inheritdoc />
        public IDGMigrationMountCache GetMountCache()
        {
            // The key "DGMigrationMountCache" is the same for every call, and the lambda builds a
            // DGMigrationMountCache bound to this factory's context when the session cache needs
            // one.
            return _dependencyFactory.GetSessionCache().GetOrAddItem<IDGMigrationMountCache>("DGMigrationMountCache", () => new DGMigrationMountCache(_context));
        }

        /// <summary>
        /// Each strategy getter returns a new strategy bound to the context, and the caller decides
        /// which of the three to use for a file.
        /// </summary>
        public IFileMigrationStrategy GetFullFileMigrationStrategy()
        {
            return new FullFileMigrationStrategy(_context);
        }

        public IFileMigrationStrategy GetCOLDFileMigrationStrategy()
        {
            return new COLDFileMigrationStrategy(_context);
        }

        public IFileMigrationStrategy GetMultipageTiffFileMigrationStrategy()
        {
            return new MultipageTiffFileMigrationStrategy(_context);
        }
    }
}
