/*
 * Factory returning an IPrintJobDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IPrintJobDataAccessFactory {
        IPrintJobDataAccess Create(string dataSourceName);
    }
}
