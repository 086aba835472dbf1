/*
 * Declares an interface with no members; HtmlView keeps one as Translation, null for the
 * template's own language.
 */
namespace Meldanix.Common.Forms
{
    public interface ITranslation
    {
    }
}
