/*
 * Converts between an attachment mode and the seven low mode bits of a job's Flags value, using
 * two arrays that are read in parallel. Reading returns the mode of the first set mode bit in
 * array order. Writing clears all seven mode bits and then sets the bit for the new mode. Setting
 * bits such as RespectToDate are never touched, so one Flags value carries both the mode and the
 * settings.
 */
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Common.Core.MedicalRecords.DocumentAttachment
{
    /// <summary>
    /// Reads and writes the attachment mode held in the mode bits of a job's Flags value.
    /// </summary>
    public class DocumentAttachmentModeFlags
    {
        /// <summary>
        /// Position i here pairs with position i of Modes, so both arrays must keep the same length
        /// and order.
        /// </summary>
        private static readonly DocumentAttachmentFlags[] ModeFlags =
        {
            DocumentAttachmentFlags.mrDocAttachJobUseGlobalAttachmentSetting,
            DocumentAttachmentFlags.mrDocAttachJobAlwaysForceAttachment,
            DocumentAttachmentFlags.mrDocAttachJobAttachBasedOnDIPFormat,
            DocumentAttachmentFlags.BatchMode,
            DocumentAttachmentFlags.ExistingInDb,
            DocumentAttachmentFlags.ExistingNeedsProcessing,
            DocumentAttachmentFlags.AttachOfflineNotYetImportedDocuments
        };

        private static readonly DocumentAttachmentJobAttachmentMode[] Modes =
        {
            DocumentAttachmentJobAttachmentMode.Default,
            DocumentAttachmentJobAttachmentMode.AttachAllUnattachedDocuments,
            DocumentAttachmentJobAttachmentMode.DIPFormat,
            DocumentAttachmentJobAttachmentMode.BatchMode,
            DocumentAttachmentJobAttachmentMode.ExistingInDb,
            DocumentAttachmentJobAttachmentMode.ExistingNeedsProcessing,
            DocumentAttachmentJobAttachmentMode.AttachOfflineNotYetImportedDocuments
        };

        public DocumentAttachmentJobAttachmentMode GetCurrentAttachmentMode(IDocumentAttachmentFlags item)
        {
            long flags = item.Flags;
            // When several mode bits are set, the earliest one in ModeFlags wins. For example,
            // Flags 0x0A (AlwaysForceAttachment 0x2 plus BatchMode 0x8) reads as
            // AttachAllUnattachedDocuments.
            for (int i = 0; i < ModeFlags.Length; i++)
            {
                if ((flags & (long)ModeFlags[i]) != 0)
                    return Modes[i];
            }
            // This is reached when no mode bit is set, for example with Flags 0 or 0x100.
            return DocumentAttachmentJobAttachmentMode.None;
        }

        public long GetNewFlagValueForMode(IDocumentAttachmentFlags item, DocumentAttachmentJobAttachmentMode mode)
        {
            long flags = item.Flags;
            foreach (DocumentAttachmentFlags modeFlag in ModeFlags)
                flags &= ~(long)modeFlag;
            int index = System.Array.IndexOf(Modes, mode);
            // A mode missing from Modes, such as None, gives index -1 and leaves all mode bits
            // clear. As an example, Flags 0x109 set to DIPFormat becomes 0x100, then 0x104.
            if (index >= 0)
                flags |= (long)ModeFlags[index];
            return flags;
        }
    }
}
