using System;

namespace Meldanix.Core.CustomerInformation
{
    /// <summary>
    /// Provides a way to locate the customer information data access factory for use
    /// </summary>
    public class CustomerInformationDataAccessRegistry
    {
        /// <summary>
        /// Lazy gives one thread-safe shared instance, created on first use of Instance.
        /// </summary>
        private static Lazy<CustomerInformationDataAccessRegistry> _instance = new Lazy<CustomerInformationDataAccessRegistry>(() => new CustomerInformationDataAccessRegistry());

        private ICustomerInformationDataAccessFactory _factory;

        private CustomerInformationDataAccessRegistry(){}

        /// <summary>
        /// Shared instance to use for getting services.
        /// </summary>
        public static CustomerInformationDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Configures the service to hand out when requested.
        /// </summary>
        public void InitializeFactory(ICustomerInformationDataAccessFactory factory)
        {
            // A null factory makes GetService fall back to the default factory again.
            _factory = factory;
        }

        /// <summary>
        /// Returns the registered service. If not set, returns a default service. 
        /// </summary>
        internal ICustomerInformationDataAccessFactory GetService()
        {
            // When no factory is registered a new default factory is built on every call rather
            // than cached.
            return _factory ?? new CustomerInformationDataAccessFactory();
        }
    }
}
