/*
 * Declares a public interface without members, so any class can implement it.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IAttributePlaceholderData {
    }
}
