/*
 * Factory returning an IReverseKeysetLookupDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IReverseKeysetLookupDataAccessFactory {
        IReverseKeysetLookupDataAccess Create(string datasourceName);
    }
}
