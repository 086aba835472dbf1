using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Singleton registry that can grant access to an
    /// <see cref="IBWPageProcessTrackingDataAccessFactory"/>
    /// for creating <see cref="IBWPageProcessTrackingDataAccess"/> instances.
    /// </summary>
    public class BWPageProcessTrackingDataAccessRegistry
    {
        /// <summary>
        /// The singleton instance of <see cref="BWPageProcessTrackingDataAccessRegistry"/>.
        /// </summary>
        public static BWPageProcessTrackingDataAccessRegistry Instance => _instance.Value;
        /// <summary>
        /// Stays null until InitializeFactory runs; GetService then falls back to the default
        /// factory.
        /// </summary>
        private IBWPageProcessTrackingDataAccessFactory? _factory; // Start with null factory.

        private static Lazy<BWPageProcessTrackingDataAccessRegistry> _instance =
            new Lazy<BWPageProcessTrackingDataAccessRegistry>(() => new BWPageProcessTrackingDataAccessRegistry());

        private BWPageProcessTrackingDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the factory to use when instantiating
        /// BW page process tracking data accesses.
        /// </summary>
        /// <param name="factory">The factory to initialize with.</param>
        public void InitializeFactory(IBWPageProcessTrackingDataAccessFactory factory)
        {
            // A later call replaces the factory, and passing null brings back the default
            // behaviour.
            _factory = factory;
        }

        /// <summary>
        /// Returns the current <see cref="IBWPageProcessTrackingDataAccessFactory"/>,
        /// or a default factory if none has been set.
        /// </summary>
        /// <returns>The current data access factory.</returns>
        public IBWPageProcessTrackingDataAccessFactory GetService()
        {
            // Without an initialized factory, every call returns a fresh default factory, so
            // callers should not compare instances or expect state to be shared.
            return _factory ?? new BWPageProcessTrackingDataAccessFactory();
        }
    }
}
