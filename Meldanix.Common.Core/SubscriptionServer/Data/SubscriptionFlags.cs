using System;

namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    /// <summary>
    /// The options of a subscription (its stored ssflags).
    /// </summary>
    [Flags]
    public enum SubscriptionFlags : long
    {
        None = 0,
        /// <summary>Image attachments are queued for OCR.</summary>
        OCR = 1,
        ScanFullIndex = 2,
        /// <summary>The email is stored as plain text.</summary>
        SaveAsPlainText = 4,
        /// <summary>Embedded (inline) attachments are left out.</summary>
        DoNotIncludeEMbeddedAttachments = 8
    }
}
