using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// The singleton instance for overriding the Batch Process Data Access layer
    /// </summary>
    public class BatchProcessDataAccessRegistry
    {
        private IBatchProcessDataAccessFactory _factory;

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so only one registry is ever built, even
        /// on concurrent first access.
        /// </summary>
        private static Lazy<BatchProcessDataAccessRegistry> _instance = new Lazy<BatchProcessDataAccessRegistry>(() =>
            new BatchProcessDataAccessRegistry());

        /// <summary>
        /// The singleton instance used to query the current BatchProcessDataAccessFactory implementation
        /// </summary>
        public static BatchProcessDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private BatchProcessDataAccessRegistry()
        {

        }

        /// <summary>
        /// Initializes the Registry with a BatchProcessDataAccessFactory implementation
        /// </summary>
        /// <param name="factory">The implementation to use for data access</param>
        public void InitializeFactory(IBatchProcessDataAccessFactory factory)
        {
            // Replaces any earlier factory. Passing null returns GetService to the default
            // factory.
            _factory = factory;
        }

        internal IBatchProcessDataAccessFactory GetService()
        {
            // With no factory registered, each call builds a new default factory; nothing caches
            // it.
            return _factory ?? new BatchProcessDataAccessFactory();
        }
    }
}
