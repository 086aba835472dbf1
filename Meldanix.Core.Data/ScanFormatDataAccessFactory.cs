/*
 * Default factory that builds ScanFormatDataAccess from a session for
 * ScanFormatDataAccessRegistry.
 */
namespace Meldanix.Core.Data
{
    internal class ScanFormatDataAccessFactory : IScanFormatDataAccessFactory
    {
        public IScanFormatDataAccess Create(Session session)
        {
            return new ScanFormatDataAccess(session); 
        }
    }
}
