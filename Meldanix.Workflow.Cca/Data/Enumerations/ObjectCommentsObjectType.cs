namespace Meldanix.Workflow.Cca.Data.Enumerations
{
    /// <summary>
    /// Represents all possible types for the ObjectCommentsObjectType field in the
    /// ObjectComments table.
    /// </summary>
    public enum ObjectCommentsObjectType : long
    {
        /// <summary>
        /// Marks a value that matches no object type; it is never stored as a real one.
        /// </summary>
        Invalid = -1,
        Action = 13,
        LifeCycle = 15,
        Rule = 18,
        Timer = 27,
        TaskList = 29,
        Queue = 30,
        Transition = 31,
        WorkflowEvent = 50,
        WVMobileComponent = 51,
        WVMobileFloatingActionButton = 52,
        WVOperation = 53,
        WVMobileApp = 54,
        ApiTask = 55,
        Event = 56,
        PromptRule = 57,
        TaskListActions = 58,
    }
}
