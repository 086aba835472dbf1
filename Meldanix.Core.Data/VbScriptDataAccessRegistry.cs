using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Access the ability to create instances of <see cref="IVbScriptDataAccess"/> classes.
    /// </summary>
    public class VbScriptDataAccessRegistry
    {

        /// <summary>
        /// A globally available instance of the <see cref="VbScriptDataAccessRegistry"/> class for convenience outside of DI Containers.
        /// </summary>
        public static VbScriptDataAccessRegistry Instance { get { return _instance.Value; } }

        /// <summary>
        /// The static instance of the <see cref="VbScriptDataAccessRegistry"/> class.
        /// </summary>
        private static Lazy<VbScriptDataAccessRegistry> _instance = new Lazy<VbScriptDataAccessRegistry>(() => new VbScriptDataAccessRegistry());

        /// <summary>
        /// Null until InitializeFactory runs, and GetService falls back to the default in that
        /// case.
        /// </summary>
        IVbScriptDataAccessFactory _factory;

        private VbScriptDataAccessRegistry() { }

        /// <summary>
        /// Initializes the <see cref="IVbScriptDataAccess"/> factory.
        /// </summary>
        /// <param name="factory">An instance of an <see cref="IVbScriptDataAccessFactory"/> class to use</param>
        public void InitializeFactory(IVbScriptDataAccessFactory factory)
        {
            // The assignment is not synchronized. Passing null brings back the default factory.
            _factory = factory;
        }

        /// <summary>
        /// Gets the configured factory, or a default one if none was initialized.
        /// </summary>
        public IVbScriptDataAccessFactory GetService()
        {
            // Unlike the other registries, this is public. Without an initialized factory, each
            // call returns a new default factory.
            return _factory ?? new VbScriptDataAccessFactory();
        }
    }

    /// <summary>
    /// A factory class that provides the ability to create instances of <see cref="VbScriptDataAccess"/> classes.
    /// </summary>
    internal class VbScriptDataAccessFactory : IVbScriptDataAccessFactory
    {

        /// <inheritdoc />
        public IVbScriptDataAccess Create(string dataSource)
        {
            return new VbScriptDataAccess(dataSource);
        }
    }
}
