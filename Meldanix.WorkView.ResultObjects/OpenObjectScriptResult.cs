using System.Collections.Generic;

namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of the script run before an object is opened: whether it cancels the open, the
    /// message it returns, and for each view id the ids of the actions it removed.
    /// </summary>
    public class OpenObjectScriptResult
    {
        public bool CancelAction { get; set; }

        public string ReturnMessage { get; set; }

        public Dictionary<long, List<long>> ViewIDToRemovedActionIDs { get; set; } = new Dictionary<long, List<long>>();
    }
}
