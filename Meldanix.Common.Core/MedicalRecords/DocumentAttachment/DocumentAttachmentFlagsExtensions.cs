/*
 * Reads single setting bits from the Flags value of any IDocumentAttachmentFlags carrier, so the
 * model and any job type read them the same way. Each public test passes one bit to a shared
 * masked check, and the mode bits in the same value never affect the result.
 */
namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    /// <summary>The individual settings held in a document attachment job's Flags value.</summary>
    public static class DocumentAttachmentFlagsExtensions
    {
        public static bool IsRespectToDateSettingEnabled(this IDocumentAttachmentFlags item)
        {
            return IsSet(item, DocumentAttachmentFlags.RespectToDate);
        }

        public static bool IsRespectFromDateSettingEnabled(this IDocumentAttachmentFlags item)
        {
            return IsSet(item, DocumentAttachmentFlags.RespectFromDate);
        }

        public static bool IsUseInactiveIdentifierSettingEnabled(this IDocumentAttachmentFlags item)
        {
            return IsSet(item, DocumentAttachmentFlags.UseInactiveIdentifiers);
        }

        public static bool IsPerformAFKSExpansionEnabled(this IDocumentAttachmentFlags item)
        {
            return IsSet(item, DocumentAttachmentFlags.PerformAFKSExpansion);
        }

        private static bool IsSet(IDocumentAttachmentFlags item, DocumentAttachmentFlags flag)
        {
            // A setting counts as on only when every bit of flag is set in Flags. For example,
            // Flags 0x304 gives true for both RespectToDate (0x100) and RespectFromDate (0x200),
            // and the mode bit 0x4 is ignored.
            return (item.Flags & (long)flag) == (long)flag;
        }
    }
}
