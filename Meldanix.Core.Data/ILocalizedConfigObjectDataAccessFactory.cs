/*
 * Factory returning an ILocalizedConfigObjectDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface ILocalizedConfigObjectDataAccessFactory {
        ILocalizedConfigObjectDataAccess Create(string dataSourceName);
    }
}
