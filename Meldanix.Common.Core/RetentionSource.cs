/*
 * Retention sources numbered by position from None as zero; inserting a member renumbers the rest.
 */
namespace Meldanix.Common.Core
{
    public enum RetentionSource
    {
        None,
        Keyword,
        DateStored,
        DocDate,
    }
}
