using System;

namespace Meldanix.Core.Data.Canvas
{
    /// <summary>
    /// Used for dependency injection of ICanvasDataAccessFactory. If none is specified, the default implementation in core API will be used.
    /// Intended to be used by unit tests.
    /// </summary>
    public class CanvasDataAccessRegistry
    {
        private ICanvasDataAccessFactory _factory;

        /// <summary>
        /// Lazy gives one shared instance, created on first access in a thread-safe way.
        /// </summary>
        private static Lazy<CanvasDataAccessRegistry> _instance = new Lazy<CanvasDataAccessRegistry>(() =>
        {
            return new CanvasDataAccessRegistry();
        });

        /// <summary>
        /// Provides static access to an instance of the CanvasDataAccessRegistry object.
        /// </summary>
        public static CanvasDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private CanvasDataAccessRegistry() { }

        /// <summary>
        /// Supplies a newly constructed instance of ICanvasDataAccessFactory.
        /// Used for dependency injection.
        /// </summary>
        /// <param name="factory">A freshly initialized instance of ICanvasDataAccessFactory.</param>
        public void InitializeFactory(ICanvasDataAccessFactory factory)
        {
            // Replaces the factory for every caller of Instance; passing null restores the
            // default.
            _factory = factory;
        }

        /// <summary>
        /// Provides a fresh instance of ICanvasDataAccessFactory.
        /// </summary>
        /// <returns>A ICanvasDataAccessFactory object.</returns>
        public ICanvasDataAccessFactory GetService()
        {
            // Without an injected factory a new default factory is returned on each call.
            return _factory ?? new CanvasDataAccessFactory();
        }
    }
}
