namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// A message's importance, numbered as MAPI's PR_IMPORTANCE (the email mapping writes the
    /// number). The .msg reader and the .eml reader spell the values differently; both spellings
    /// of one value share its number.
    /// </summary>
    public enum MailImportance
    {
        MailLow = 0,
        MailNormal = 1,
        MailHigh = 2,
        Low = MailLow,
        Normal = MailNormal,
        High = MailHigh,
    }
}
