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

        /// <summary>
        /// Task type services that import Meldanix.Workflow inside their namespace pass the
        /// workflow's TaskType to the service base; its Action is this Action, any other is Rule.
        /// </summary>
        public static implicit operator TaskType(Meldanix.Workflow.TaskType taskType)
        {
            return IsAction(taskType == Meldanix.Workflow.TaskType.Action);
        }

        private TaskType()
        {
        }
    }
}
