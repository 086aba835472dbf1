using System;

using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the factory in charge of creating <see cref="IScanQueueDataAccess"/> objects
    /// </summary>
    public class ScanQueueDataAccessRegistry
    {
        /// <summary>
        /// The singleton-instance of the registry.
        /// </summary>
        public static ScanQueueDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// While no factory has been set, GetService returns a new default factory on every call.
        /// </summary>
        private IScanQueueDataAccessFactory _factory;
        private ScanQueueDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the registry with the specified factory
        /// </summary>
        public void InitializeFactory(IScanQueueDataAccessFactory factory)
        {
            // Passing null puts the registry back on the default factory.
            _factory = factory;
        }

        /// <summary>
        /// Gets the provider.
        /// </summary>
        public IScanQueueDataAccessFactory GetService()
        {
            // Unlike the other registries, GetService is public here, so callers outside the
            // assembly can get the factory too.
            return _factory ?? new ScanQueueDataAccessFactory();
        }

        private static Lazy<ScanQueueDataAccessRegistry> _instance =
            new Lazy<ScanQueueDataAccessRegistry>(() => new ScanQueueDataAccessRegistry());
    }

    /// <summary>
    /// Defines the <see cref="ScanQueueDataAccessFactory"/> object
    /// </summary>
    internal class ScanQueueDataAccessFactory : IScanQueueDataAccessFactory
    {
        #region IScanQueueDataAccessFactory Members
        /// <summary>
        /// Creates a new instance of the type with the given session
        /// </summary>
        public IScanQueueDataAccess Create(Session session)
        {
            return new ScanQueueDataAccess(session);
        }

        /// <summary>
        /// Creates a new instance of the type with the given dataSourceName
        /// </summary>
        public IScanQueueDataAccess Create(String dataSourceName)
        {
            return new ScanQueueDataAccess(dataSourceName);
        }
        #endregion
    }
}
