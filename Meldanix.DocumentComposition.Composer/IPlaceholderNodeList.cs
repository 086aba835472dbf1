/*
 * Declares a public interface without members, so implementers owe no code.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IPlaceholderNodeList {
    }
}
