/*
 * Creates a new DocTrackDataAccess for the given data source on every call.
 */
namespace Meldanix.Core.Data
{
    internal class DocTrackDataAccessFactory : IDocTrackDataAccessFactory
    {
        public IDocTrackDataAccess Create(string dataSource)
        {
            return new DocTrackDataAccess(dataSource);
        }
    }
}
