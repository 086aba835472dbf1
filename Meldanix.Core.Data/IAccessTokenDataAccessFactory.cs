/*
 * Creates access token data access for a named data source.
 */
namespace Meldanix.Core.Data
{
    public interface IAccessTokenDataAccessFactory
    {
        IAccessTokenDataAccess Create(string dataSource);
    }
}
