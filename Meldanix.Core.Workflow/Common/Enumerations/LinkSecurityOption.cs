namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// How a shared link is secured.
    /// </summary>
    public enum LinkSecurityOption : long
    {
        NoSecurity = 0,
        Anonymous = NoSecurity,
        Password = 0,
        PasswordProtected = Password,
        EmailAccessCode = 1,
        EmailLinks = 2,
    }
}
