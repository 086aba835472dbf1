namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    internal class TaskType
    {
        public static readonly TaskType Action = new TaskType();

        public static readonly TaskType Rule = new TaskType();

        public static TaskType IsAction(bool isAction)
        {
            // Any false input yields Rule, so only the two shared instances ever exist and can be
            // compared by reference.
            return isAction ? TaskType.Action : TaskType.Rule;
        }

        private TaskType()
        {
        }
    }
}
