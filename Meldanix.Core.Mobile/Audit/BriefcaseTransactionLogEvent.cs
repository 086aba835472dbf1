/*
 * Event codes for briefcase audit entries. Each value puts action 12 above bit 16 and a subaction
 * in the low 16 bits, the layout that LogAction splits and rebuilds.
 */
namespace Meldanix.Core.Mobile.Audit
{
    public enum BriefcaseTransactionLogEvent : long
    {
        BriefcaseLogging                    = ((long) 12 << 16),
        BriefcaseNewDocument                = (((long) 12 << 16) | 1),
        BriefcaseNewNote                    = (((long) 12 << 16) | 2),
        BriefcaseModifiedNote               = (((long) 12 << 16) | 3),
        BriefcaseDeletedNote                = (((long) 12 << 16) | 4),
        BriefcaseUpsyncError                = (((long) 12 << 16) | 5),
        BriefcaseDocumentStarted            = (((long) 12 << 16) | 6),
        BriefcaseDocumentSynced             = (((long) 12 << 16) | 7),
        BriefcaseDocumentRemoved            = (((long) 12 << 16) | 8),
        BriefcaseSyncStarted                = (((long) 12 << 16) | 9),
        /// <summary>
        /// The subaction is 16 (0x10), giving 786448. Subaction numbers are taken as written here
        /// rather than following in sequence.
        /// </summary>
        BriefcaseSyncCompleted              = (((long) 12 << 16) | 16)
    }
}
