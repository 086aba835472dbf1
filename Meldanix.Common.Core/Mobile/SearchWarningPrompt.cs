namespace Meldanix.Common.Core.Mobile
{
    /// <summary>
    /// A warning shown before a search runs, and whether the search may still run.
    /// </summary>
    public class SearchWarningPrompt
    {
        public SearchWarningPrompt(WarningType warnType, string message)
        {
            WarnType = warnType;
            Message = message;
        }

        public WarningType WarnType { get; private set; }

        public string Message { get; private set; }
    }
}
