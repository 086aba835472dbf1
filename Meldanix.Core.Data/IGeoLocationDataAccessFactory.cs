/*
 * Factory for IGeoLocationDataAccess from a Session or a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IGeoLocationDataAccessFactory {
        IGeoLocationDataAccess Create(Session session);

        IGeoLocationDataAccess Create(string dataSourceName);
    }
}
