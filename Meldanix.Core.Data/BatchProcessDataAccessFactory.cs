/*
 * Default factory the registry falls back on when none was initialized, building
 * BatchProcessDataAccess from a session or a data source name.
 */
namespace Meldanix.Core.Data
{
    class BatchProcessDataAccessFactory : IBatchProcessDataAccessFactory
    {
        public IBatchProcessDataAccess Create(Session session)
        {
            return new BatchProcessDataAccess(session);
        }
        /// <summary>
        /// Built without a session, so OnSessionAttach hands attached objects a null session.
        /// </summary>
        public IBatchProcessDataAccess Create(string DataSourceName)
        {
            return new BatchProcessDataAccess(DataSourceName);
        }
    }
}
