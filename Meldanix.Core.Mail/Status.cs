namespace Meldanix.Core.Mail;

/// <summary>
/// Filter for internal mail messages.
/// </summary>
public enum Status : long
{
    /// <summary>
    /// Starts at 1, so zero is no valid filter.
    /// </summary>
    All = 1L,
    Unread = 2L,
    New = 3,
}
