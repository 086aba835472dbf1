/*
 * Declares a memberless interface, so implementing it requires no methods or properties.
 */
namespace Meldanix.DocumentComposition.Data {
    public interface IDataAccess {
    }
}
