using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Singleton that grants access to the
    /// <see cref="IBatchQueueDataAccessFactory"/> used to create data accesses.
    /// </summary>
    public class BatchQueueDataAccessRegistry
    {
        /// <summary>
        /// The singleton instance of <see cref="BatchQueueDataAccessRegistry"/>.
        /// </summary>
        public static BatchQueueDataAccessRegistry Instance => _instance.Value;
        /// <summary>
        /// Stays null until InitializeFactory runs; GetService then falls back to the default
        /// factory.
        /// </summary>
        private IBatchQueueDataAccessFactory? _factory; // Start with null factory.

        private static Lazy<BatchQueueDataAccessRegistry> _instance =
            new Lazy<BatchQueueDataAccessRegistry>(() => new BatchQueueDataAccessRegistry());

        private BatchQueueDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the factory to use when instantiating
        /// batch queue data accesses.
        /// </summary>
        /// <param name="factory">The factory to initialize with.</param>
        public void InitializeFactory(IBatchQueueDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IBatchQueueDataAccessFactory GetService()
        {
            // Without an initialized factory, each call builds a new default factory instead of
            // caching one.
            return _factory ?? new BatchQueueDataAccessFactory();
        }
    }
}
