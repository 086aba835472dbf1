/*
 * Factory for IKeywordScanPositionDataAccess from a data source name or a Session.
 */
namespace Meldanix.Core.Data {
    public interface IKeywordScanPositionDataAccessFactory {
        IKeywordScanPositionDataAccess Create(string dataSourceName);
        IKeywordScanPositionDataAccess Create(Session session);
    }
}
