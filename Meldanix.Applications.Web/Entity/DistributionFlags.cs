using System;

namespace Meldanix.Applications.Web.Entity
{
    /// <summary>
    /// These are used to contain distribution information
    /// </summary>
    [Flags]
    public enum DistributionFlags : long
    {
        /// <summary>
        /// Each member is a separate bit, so members can be combined with |. Example: EmailNotify |
        /// EmailFormatPDF = 16 + 32768 = 32784.
        /// </summary>
        FaxItem = 1,
        FaxStatement = 4,
        EmailNotify = 16,
        EmailStatement = 64,
        PublishCd = 256,
        CompleteTrans = 1024,
        Print = 4*1024,
        EmailFormatRTF = 8*1024,
        EmailFormatTif= 16*1024,
        EmailFormatPDF = 32*1024,
        EmailFormatAESPDF = 64*1024,
        ExternalDistribution = 128*1024,
        /// <summary>
        /// 1024 * 1024 is bit 20; bits 18 and 19 are not used here.
        /// </summary>
        EmailFormatPWPDF = 1024 * 1024,
        EmailFormatHighPDF = 2048 * 1024,
        CDSinglePassword = 4096 * 1024,
        UseCondre = 8192 * 1024,
        ArchivelessNotify = 16384*1024,
        OnlyPrintPrimary = 32 * 1024 * 1024,
        EncryptedPublishing = 64 * 1024 * 1024,

        //Note: These are only to be used within the entity
        /// <summary>
        /// For use within the entity only
        /// </summary>
        MatchByDistProc = 128 * 1024 * 1024,

        /// <summary>
        /// For use within the entity only... indicates that a particular recipiend is a Carbon Copy receiptent
        /// </summary>
        IsACarbonCopyRecip = 256 * 1024 * 1024
    }

    /// <summary>
    /// These flags represent documnet distribution status
    /// </summary>
    [Flags]
    public enum DistributionHistoryFlags : long
    {
        /// <summary>
        /// Bits can be combined, so Bounced | Failed = 3 means both.
        /// </summary>
        Bounced = 1,
        Failed = 2
    }

    /// <summary>
    /// Enumeration for Distribution Keyword Flags
    /// </summary>
    [Flags]
    public enum DistributionKeywordFlags : long
    {
        /// <summary>
        /// The keyword should be displayed in the stationary
        /// </summary>
        DisplayKeyword = 1
    }

    /// <summary>
    /// Flags for a distribution process including the use class of service and use doctype name... the others are prety dull
    /// </summary>
    [Flags]
    public enum DistributionProcessFlags : long
    {
        /// <summary>
        /// Use class of service instead of a distribution process
        /// </summary>
        UseClassOfService = 1,
        /// <summary>
        /// Use doctype name instead of the entitymnemonic
        /// </summary>
        UseDocTypeName = 2,
        /// <summary>
        /// This flag was created for documents with notifications. If the statement type
        /// of the legacy disribution processes does not render notifications
        /// then this flag will be set.
        /// </summary>
        DoNotRenderNotifications = 4

    }

}
