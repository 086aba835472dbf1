/*
 * Implements IActionModel with plain settable properties and no logic. It holds an action's ID,
 * name, description, icon IDs and type, plus flags for display data, bypassing security checks and
 * requiring an object save.
 */
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// Model form of a WorkView action (IAction.ToModel).
    /// </summary>
    public class ActionModel : IActionModel {
        public long ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool HasDisplayData { get; set; }
        public bool IsByPassSecurityChecks { get; set; }
        public bool IsRequireObjectSave { get; set; }
        public long LargeIconID { get; set; }
        public long SmallIconID { get; set; }
        public Meldanix.WorkView.ActionType Type { get; set; }
    }
}
