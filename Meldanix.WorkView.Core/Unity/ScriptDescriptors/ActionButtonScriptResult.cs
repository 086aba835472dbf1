namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// What an action button script returns: whether it cancels the action and the message it gives.
    /// </summary>
    public class ActionButtonScriptResult
    {
        public bool CancelAction { get; set; }

        public string ReturnMessage { get; set; }
    }
}
