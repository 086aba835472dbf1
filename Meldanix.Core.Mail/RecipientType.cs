namespace Meldanix.Core.Mail;

/// <summary>
/// Kind of an internal mail recipient.
/// </summary>
public enum RecipientType : long
{
    /// <summary>
    /// The values are stored as long, so they must not be renumbered.
    /// </summary>
    User = 0L,
    UserGroup = 1L,
}
