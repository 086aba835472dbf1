namespace Meldanix.Workflow.Types
{
    /// <summary>
    /// The kind of workflow task a breakpoint stops at, as the suspended task's Type property
    /// holds it: a standard task, a pull task or a sub-flow. The numbers follow the breakpoint's
    /// own TaskTypeEnum, whose first three kinds these are.
    /// </summary>
    public enum TaskType
    {
        Standard = 0,
        Pull = 1,
        SubFlow = 2,
    }
}
