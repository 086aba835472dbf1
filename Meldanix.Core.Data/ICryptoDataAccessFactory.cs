/*
 * Creates crypto data access for a named data source.
 */
namespace Meldanix.Core.Data
{
    public interface ICryptoDataAccessFactory
    {
        ICryptoDataAccess Create(string dataSource);
    }
}
