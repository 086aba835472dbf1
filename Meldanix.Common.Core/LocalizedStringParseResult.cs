namespace Meldanix.Common.Core
{
    /// <summary>
    /// The result of parsing a value written in a format's localized form.
    /// </summary>
    public enum LocalizedStringParseResult
    {
        Success = 0,
        Failure = 1,
    }
}
