/*
 * Declares an empty public interface that demands no members from implementers.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IEFormPlaceholderData {
    }
}
