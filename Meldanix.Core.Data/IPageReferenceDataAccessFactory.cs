/*
 * Factory returning an IPageReferenceDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IPageReferenceDataAccessFactory {
        IPageReferenceDataAccess Create(string datasourceName);
    }
}
