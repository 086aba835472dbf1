namespace Meldanix.Common.Core.Email.Mapping
{
    public enum MailImportance
    {
        MailNormal,
        MailLow,
        MailHigh,
        High,
        Low,
        Normal,
    }
}
