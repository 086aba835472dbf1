/*
 * Factory returning an IMergeKeysDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IMergeKeysDataAccessFactory {
        IMergeKeysDataAccess Create(string dataSourceName);
    }
}
