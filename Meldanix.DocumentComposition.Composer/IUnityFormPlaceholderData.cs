/*
 * Declares a memberless public interface that any type can implement freely.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IUnityFormPlaceholderData {
    }
}
