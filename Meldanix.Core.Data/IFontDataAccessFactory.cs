/*
 * Factory returning an IFontDataAccess for a data source string.
 */
namespace Meldanix.Core.Data {
    public interface IFontDataAccessFactory {
        IFontDataAccess Create(string dataSource);
    }
}
