/*
 * Choices for appending, numbered from zero; DoNotAppend comes last, with value four.
 */
namespace Meldanix.Common.Core.Keywords
{
    public enum AppendAction
    {
        AppendPage,
        AppendInsert,
        AppendAfterSelected,
        AppendDocument,
        DoNotAppend,
    }
}
