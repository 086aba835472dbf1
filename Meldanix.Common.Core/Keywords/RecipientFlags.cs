using System;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// Flags of a notification recipient row (notification.flags). The notifiers mask the row
    /// with 768 to read the direction: Internal, External, both, or none set.
    /// </summary>
    [Flags]
    public enum RecipientFlags
    {
        None = 0,
        InitiatorKTGroup = 1 << 0,
        NextUsersKTGroup = 1 << 1,
        FromAddress = 1 << 2,
        AdminExternalEmail = 1 << 3,
        Internal = 1 << 8,
        External = 1 << 9,
        Both = Internal | External,
        InternalExternal = Internal | External,
        Cc = 1 << 10,
        Bcc = 1 << 11,
        SmsRecipientType = 1 << 12,
    }
}
