/*
 * Factory that returns an ICustomQueryDataAccess for a named data source.
 */
namespace Meldanix.Core.Data {
    public interface ICustomQueryDataAccessFactory {
        ICustomQueryDataAccess Create(string dataSourceName);
    }
}
