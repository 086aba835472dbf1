namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Used to differentiate between dialogs with different requirements
    /// </summary>
    public enum JSDialogType
    {
        /// <summary>
        /// Alert only needs acknowledging; Confirm returns accepted or not; Prompt also returns
        /// user input.
        /// </summary>
        Alert,
        Confirm,
        Prompt
    }
}
