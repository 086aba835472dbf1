/*
 * Default factory the registry falls back on when none was initialized; it wraps a session in
 * BatchLogHistoryDataAccess.
 */
namespace Meldanix.Core.Data
{
    class BatchLogHistoryDataAccessFactory : IBatchLogHistoryDataAccessFactory
    {
        public IBatchLogHistoryDataAccess Create(Session session)
        {
            return new BatchLogHistoryDataAccess(session);
        }
    }
}
