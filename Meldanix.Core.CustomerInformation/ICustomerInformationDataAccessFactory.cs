/*
 * Creates customer-information data access bound to a named data source.
 */
namespace Meldanix.Core.CustomerInformation
{
    public interface ICustomerInformationDataAccessFactory
    {
        ICustomerInformationDataAccess Create(string dataSourceName);
    }
}
