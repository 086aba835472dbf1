/*
 * Declares a public interface with no members, imposing nothing on implementers.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IUserPropPlaceholderData {
    }
}
