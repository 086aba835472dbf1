using System;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// A static singleton registry for the GisGlobalConfigDataAccess factory.
    /// </summary>
    public class GisGlobalConfigDataAccessRegistry
    {
        // fields
        private IGisGlobalConfigDataAccessFactory _factory = null;
        /// <summary>
        /// Lazy gives thread-safe creation of the single instance on first use.
        /// </summary>
        private static Lazy<GisGlobalConfigDataAccessRegistry> _instance = new Lazy<GisGlobalConfigDataAccessRegistry>(() => new GisGlobalConfigDataAccessRegistry());

        public static GisGlobalConfigDataAccessRegistry Instance { get { return _instance.Value; } }

        private GisGlobalConfigDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initialize the factory.
        /// </summary>
        /// <param name="factory">The factory to register.</param>
        public void InitializeFactory(IGisGlobalConfigDataAccessFactory factory)
        {
            // Replaces any earlier factory; passing null brings back the default.
            _factory = factory;
        }

        /// <summary>
        /// Returns the factory.
        /// </summary>
        /// <returns>The registered factory, or the default factory if none was registered.</returns>
        internal IGisGlobalConfigDataAccessFactory GetService()
        {
            // A new default factory is created on every call while none is registered.
            return _factory ?? new GisGlobalConfigDataAccessFactory();
        }
    }
}
