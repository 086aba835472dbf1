namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// How a shared link is secured.
    /// </summary>
    public enum LinkSecurityOption : long
    {
        NoSecurity = 0,
        Anonymous = NoSecurity,
        // The three options are distinct: the task switches on them and the report keys a
        // dictionary by them.
        Password = 1,
        PasswordProtected = Password,
        EmailAccessCode = 2,
        EmailLinks = EmailAccessCode,
    }
}
