using System;

namespace Meldanix.Core.Records
{
    /// <summary>
    /// Represents a registry from which the current RecordsDataAccessFactory can be retrieved.
    /// </summary>
    public class RecordsDataAccessRegistry
    {
        /// <summary>
        /// Lazy provides thread-safe creation of the singleton on first access.
        /// </summary>
        private static Lazy<RecordsDataAccessRegistry> _instance = new Lazy<RecordsDataAccessRegistry>(() => new RecordsDataAccessRegistry());
        private IRecordsDataAccessFactory _factory;

        private RecordsDataAccessRegistry() { }

        /// <summary>
        /// Gets the singleton instance of the registry.
        /// </summary>
        public static RecordsDataAccessRegistry Instance => _instance.Value;

        /// <summary>
        /// Initializes the factory object returned by the GetService method.
        /// </summary>
        /// <param name="factory">A Factory object that encapsulates Records data access</param>
        public void InitializeFactory(IRecordsDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IRecordsDataAccessFactory GetService()
        {
            // Without an injected factory, each call creates a new default factory.
            return _factory ?? new RecordsDataAccessFactory();
        }
    }

    internal class RecordsDataAccessFactory : IRecordsDataAccessFactory
    {
        public IRecordsDataAccess Create(string dataSource)
        {
            return new DataAccess(dataSource);
        }
    }
}
