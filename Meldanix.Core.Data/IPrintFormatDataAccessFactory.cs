/*
 * Factory returning an IPrintFormatDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IPrintFormatDataAccessFactory {
        IPrintFormatDataAccess Create(string datasourceName);
    }
}
