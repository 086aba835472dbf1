/*
 * Declares an empty public interface with no members for implementers to provide.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IAppEnablerPlaceholderData {
    }
}
