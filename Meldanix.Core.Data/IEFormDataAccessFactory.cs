/*
 * Factory returning an IEFormDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IEFormDataAccessFactory{
        IEFormDataAccess Create(string dataSourceName);
    }
}
