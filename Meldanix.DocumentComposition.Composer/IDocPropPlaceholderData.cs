/*
 * Declares a memberless public interface that implementers satisfy without any code.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IDocPropPlaceholderData {
    }
}
