/*
 * Factory returning an IFileTypeDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IFileTypeDataAccessFactory{
        IFileTypeDataAccess Create(string dataSourceName);
    }
}
