/*
 * Declares an empty public interface; implementers add no required members.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IHtmlPromptPlaceholderData {
    }
}
