namespace Meldanix.Common.Core.Email
{
    /// <summary>
    /// The format an e-mail is converted to when the Create Document From E-mail action stores it:
    /// plain text or HTML (the task configuration's EmailTargetFileFormat value).
    /// </summary>
    public enum EmailTargetFileFormat
    {
        Text = 0,
        Html = 1,
    }
}
