namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// A message's sensitivity, numbered as MAPI's PR_SENSITIVITY (the email mapping writes the
    /// number). The .msg reader and the .eml reader spell the values differently; both spellings
    /// of one value share its number.
    /// </summary>
    public enum MailSensitivity
    {
        None = 0,
        Personal = 1,
        Private = 2,
        Company = 3,
        MailNormal = None,
        MailPersonal = Personal,
        MailPrivate = Private,
        MailCompanyConfidential = Company,
        Normal = None,
        CompanyConfidential = Company,
    }
}
