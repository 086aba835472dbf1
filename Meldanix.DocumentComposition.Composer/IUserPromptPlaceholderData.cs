/*
 * Declares an empty public interface; a class implements it without new members.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IUserPromptPlaceholderData {
    }
}
