/*
 * Provides one process-wide registry that hands out the factory for overlay data access. A factory
 * passed to InitializeFactory replaces the built-in OverlayDataAccessFactory for all later
 * GetService calls.
 */
using System;

namespace Meldanix.Core.Data
{
    public class OverlayDataAccessRegistry
    {
        #region FIELDS

        private IOverlayDataAccessFactory _factory;
        /// <summary>
        /// Lazy&lt;T&gt; with this constructor creates the single instance thread-safely the first
        /// time Instance is read.
        /// </summary>
        private static Lazy<OverlayDataAccessRegistry> _instance = 
            new Lazy<OverlayDataAccessRegistry>(() => 
            new OverlayDataAccessRegistry());

        #endregion

        #region CONSTRUCTORS

        private OverlayDataAccessRegistry() {}

        #endregion

        #region PROPERTIES

        public static OverlayDataAccessRegistry Instance => _instance.Value;

        #endregion

        #region METHODS

        public void InitializeFactory(IOverlayDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IOverlayDataAccessFactory GetService()
        {
            // While no factory is set, or after null is set, each call returns a new default
            // factory instead of caching one.
            return _factory ?? new OverlayDataAccessFactory();
        }

        #endregion
    }
}
