using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for singleton instance of the EForm data access factory for dependency injection containers.
    /// </summary>
    public class EFormDataAccessRegistry
    {
        /// <summary>
        /// Lazy builds the registry once, on first access to Instance.
        /// </summary>
        private static Lazy<EFormDataAccessRegistry> _instance
            = new Lazy<EFormDataAccessRegistry>(() => new EFormDataAccessRegistry());

        /// <summary>
        /// The singleton instance of the EFormDataAccessRegistry.
        /// </summary>
        public static EFormDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Constructor for the EFormDataAccessRegistry.
        /// </summary>
        private EFormDataAccessRegistry()
        { }

        /// <summary>
        /// Initializes the registry with an EFormDataAccessFactory.
        /// </summary>
        /// <param name="factory"> The EFormDataAccessFactory. </param>
        public void InitializeFactory(IEFormDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Gets the service locator.
        /// <returns> Returns the service locator. </returns>
        /// </summary>
        internal IEFormDataAccessFactory GetService()
        {
            // With no factory registered this returns a new default factory on every call. Passing
            // null to InitializeFactory restores this default.
            return _factory ?? new EFormDataAccessFactory();
        }

        private IEFormDataAccessFactory _factory;
    }
}
