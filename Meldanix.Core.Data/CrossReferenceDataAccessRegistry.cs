using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Defines a registry for cross reference data access factories.
    /// </summary>
    public class CrossReferenceDataAccessRegistry
    {
        /// <summary>
        /// Lazy gives one thread-safe instance created on first access.
        /// </summary>
        private static Lazy<CrossReferenceDataAccessRegistry> _instance = new Lazy<CrossReferenceDataAccessRegistry>(()=> 
        {
            return new CrossReferenceDataAccessRegistry();
        });

        private CrossReferenceDataAccessRegistry()
        {

        }

        /// <summary>
        /// Cross reference data access registry
        /// </summary>
        public static CrossReferenceDataAccessRegistry Instance { get { return _instance.Value; } }

        /// <summary>
        /// Allows to set an application cross reference data access factory.
        /// </summary>
        /// <param name="factory"></param>
        public void InitializeFactory(ICrossReferenceDataAccessFactory factory)
        {
            // Later calls replace the factory; null restores the built-in default.
            _factory = factory;
        }

        /// <summary>
        /// Gets the cross reference data access factory.
        /// </summary>
        internal ICrossReferenceDataAccessFactory GetService()
        {
            // A new default factory is built on each call until one is registered.
            return _factory ?? new CrossReferenceDataAccessFactory();
        }

        private ICrossReferenceDataAccessFactory _factory;
    }
}
