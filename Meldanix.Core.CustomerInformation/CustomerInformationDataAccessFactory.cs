using System.Linq;

namespace Meldanix.Core.CustomerInformation
{
    /// <summary>
    /// A default factory to build the correct version of customer information data access from the DLL
    /// </summary>
    internal class CustomerInformationDataAccessFactory : ICustomerInformationDataAccessFactory
    {
        /// <summary>
        /// A new data access object is created for each call, bound to the given data source name.
        /// </summary>
        public ICustomerInformationDataAccess Create(string dataSourceName)
        {
            return new CustomerInformationDataAccess(dataSourceName);
        }
    }
}
