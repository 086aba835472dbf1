/*
 * Creates customer information data access adapters for a data source name. The one-argument
 * overload builds a context for that data source plus a new KeywordCache and CryptoWrapper on
 * every call, then passes them to the overload that accepts caller-supplied ones.
 */
using Meldanix.Core.CustomerInformation;
using Meldanix.Core.Infrastructure;
using System;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CustomerInformationDataAccessAdapterFactory : ICustomerInformationDataAccessFactory
    {
        public ICustomerInformationDataAccess Create(String dataSourceName)
        {
            return Create(dataSourceName, CustomerInformationContext.Create(dataSourceName), new KeywordCache(), new CryptoWrapper());
        }

        public ICustomerInformationDataAccess Create(String dataSourceName, ICustomerInformationContext context, KeywordCache keywordCache, CryptoWrapper cryptoWrapper)
        {
            return new CustomerInformationDataAccessAdapter(dataSourceName, context, keywordCache, cryptoWrapper);
        }
    }
}
