namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of the script run before a filter query executes: whether it asked to cancel and
    /// the message it returns.
    /// </summary>
    public class BeforeExecuteFilterScriptResult
    {
        public bool CancelAction { get; set; }

        public string ReturnMessage { get; set; }
    }
}
