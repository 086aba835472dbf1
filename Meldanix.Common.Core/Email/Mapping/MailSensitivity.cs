namespace Meldanix.Common.Core.Email.Mapping
{
    public enum MailSensitivity
    {
        None,
        Personal,
        Private,
        MailNormal,
        MailPersonal,
        MailPrivate,
        MailCompanyConfidential,
        Normal,
        CompanyConfidential,
        Company,
    }
}
