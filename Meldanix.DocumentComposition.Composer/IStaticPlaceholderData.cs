/*
 * Declares an empty public interface whose implementers need no extra members.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IStaticPlaceholderData {
    }
}
