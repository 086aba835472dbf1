/*
 * Two choices of which form revisions a translation export reads strings from.
 */
namespace Meldanix.Common.Forms
{
    public enum ExportTranslationsRevisionMode
    {
        ActiveOnly,
        MultipleRevisions
    }
}
