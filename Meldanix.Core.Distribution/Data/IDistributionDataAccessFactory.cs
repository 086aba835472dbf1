/*
 * Contract for building a data access object for a named data source.
 */
namespace Meldanix.Core.Distribution.Data
{
    public interface IDistributionDataAccessFactory
    {
        IDistributionDataAccess Create(string datasourceName);
    }
}
