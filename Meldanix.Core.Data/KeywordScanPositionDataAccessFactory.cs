/*
 * Default factory that builds KeywordScanPositionDataAccess from either a data source name or a
 * session. KeywordScanPositionDataAccessRegistry falls back to it when no factory is assigned.
 */
namespace Meldanix.Core.Data
{
    internal class KeywordScanPositionDataAccessFactory : IKeywordScanPositionDataAccessFactory
    {
        public IKeywordScanPositionDataAccess Create(string dataSourceName)
        {
            return new KeywordScanPositionDataAccess(dataSourceName);
        }

        public IKeywordScanPositionDataAccess Create(Session session)
        {
            return new KeywordScanPositionDataAccess(session);
        }
    }
}
