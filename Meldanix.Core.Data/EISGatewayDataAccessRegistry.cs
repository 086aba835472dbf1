using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for singleton instance of the EIS Gateway data access factory for dependency injection containers.
    /// </summary>
    public class EISGatewayDataAccessRegistry
    {
        /// <summary>
        /// Lazy builds the registry once, on first access to Instance.
        /// </summary>
        private static Lazy<EISGatewayDataAccessRegistry> _instance
            = new Lazy<EISGatewayDataAccessRegistry>(() => new EISGatewayDataAccessRegistry());

        /// <summary>
        /// The singleton instance of the EISGatewayDataAccessRegistry.
        /// </summary>
        public static EISGatewayDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Constructor for the EISGatewayDataAccessRegistry.
        /// </summary>
        private EISGatewayDataAccessRegistry()
        { }

        /// <summary>
        /// Initializes the registry with an EISGatewayDataAccessFactory.
        /// </summary>
        /// <param name="factory"> The EISGatewayDataAccessFactory. </param>
        public void InitializeFactory(IEISGatewayDataAccessFactory factory)
        {
            // The last registration wins, and every later GetService call returns that same
            // factory instance.
            _factory = factory;
        }

        /// <summary>
        /// Gets the service locator.
        /// <returns> Returns the service locator. </returns>
        /// </summary>
        public IEISGatewayDataAccessFactory GetService()
        {
            // With no factory registered this returns a new default factory on every call. Passing
            // null to InitializeFactory restores this default.
            return _factory ?? new EISGatewayDataAccessFactory();
        }

        private IEISGatewayDataAccessFactory _factory;
    }
}
