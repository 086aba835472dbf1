/*
 * Holds the three setting keys for running a WorkView action, each text equal to its name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction
{
    public static class PropertyNames
    {
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        public const string ActionID = "ActionID";
    }
}
