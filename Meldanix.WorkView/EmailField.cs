/*
 * Email message fields, each with its own negative value from -1 to -19, assigned in alphabetical
 * order of name.
 */
namespace Meldanix.WorkView
{
    public enum EmailField
    {
        AlternateRecipientAllowed = -1,
        Body = -2,
        CCDisplayName = -3,
        CCSmtpAddress = -4,
        CreationTime = -5,
        EntryID = -6,
        ExpiryTime = -7,
        FromDisplayName = -8,
        FromEmailAddress = -9,
        Importance = -10,
        MessageType = -11,
        NumberOfAttachments = -12,
        ReadReceipt = -13,
        ReceivedTime = -14,
        Sensitivity = -15,
        SubmitTime = -16,
        Subject = -17,
        ToDisplayName = -18,
        ToEmailAddress = -19
    }
}
