/*
 * Holds a settable mask and static text, with a count of static characters.
 */
namespace Meldanix.Keywords
{
    public interface IMaskedString
    {
        string Mask { get; set; }

        string Static { get; set; }

        int StaticCharacterCount { get; }
    }
}
