using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// The singleton instance for overriding the Batch Log History Data Access layer
    /// </summary>
    public class BatchLogHistoryDataAccessRegistry
    {
        private IBatchLogHistoryDataAccessFactory _factory;

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so only one registry is ever built, even
        /// when Instance is first read from several threads at once.
        /// </summary>
        private static Lazy<BatchLogHistoryDataAccessRegistry> _instance = new Lazy<BatchLogHistoryDataAccessRegistry>(() =>
            new BatchLogHistoryDataAccessRegistry());

        /// <summary>
        /// The singleton instance used to query the current BatchLogHistoryDataAccessFactory implementation
        /// </summary>
        public static BatchLogHistoryDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private BatchLogHistoryDataAccessRegistry()
        {

        }

        /// <summary>
        /// Initializes the Registry with a BatchLogHistoryDataAccessFactory implementation
        /// </summary>
        /// <param name="factory">The implementation to use for data access</param>
        public void InitializeFactory(IBatchLogHistoryDataAccessFactory factory)
        {
            // Replaces any earlier factory. Passing null returns GetService to the default
            // factory.
            _factory = factory;
        }

        internal IBatchLogHistoryDataAccessFactory GetService()
        {
            // With no factory registered, each call builds a new default factory; nothing caches
            // it.
            return _factory ?? new BatchLogHistoryDataAccessFactory();
        }
    }
}
