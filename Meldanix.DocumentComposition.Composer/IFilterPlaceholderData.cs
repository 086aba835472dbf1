/*
 * Declares a public interface with no members, so implementing it costs nothing.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IFilterPlaceholderData {
    }
}
