/*
 * Factory returning an IDocTrackDataAccess bound to the given data source string.
 */
namespace Meldanix.Core.Data {
    public interface IDocTrackDataAccessFactory {
        IDocTrackDataAccess Create(string dataSource);
    }
}
