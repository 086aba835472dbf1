/*
 * Names two keyword contexts, Store and ViewSave.
 */
namespace Meldanix.Common.Core.Keywords
{
    public enum KeywordContext
    {
        Store,
        ViewSave,
    }
}
