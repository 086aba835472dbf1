/*
 * Default factory given out by ScanQueueDocumentTypeDataAccessRegistry when no other factory is
 * set; each Create call builds a new data access object from either a session or a datasource
 * name.
 */
namespace Meldanix.Core.Data
{

    internal class ScanQueueDocumentTypeDataAccessFactory : IScanQueueDocumentTypeDataAccessFactory
    {

        public IScanQueueDocumentTypeDataAccess Create(Session session)
        {
            return new ScanQueueDocumentTypeDataAccess(session);
        }

        public IScanQueueDocumentTypeDataAccess Create(string datasourceName)
        {
            return new ScanQueueDocumentTypeDataAccess(datasourceName);
        }

    }

}
