namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// Suffixes of the element names an operation's reply is written under: the operation's
    /// canonical name followed by these.
    /// </summary>
    public static class ActionStrings
    {
        public const string Response = "Response";
        public const string Result = "Result";
    }
}
