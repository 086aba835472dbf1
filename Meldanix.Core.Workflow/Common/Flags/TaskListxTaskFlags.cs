namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// The TASKLISTXTASK flags; the low two bits hold the kind of the linked task (mask with TASKLIST and compare).
    /// </summary>
    public enum TaskListxTaskFlags : long
    {
        NONTASK = 0x1,
        ACTION = 0x2,
        TASKLIST = 0x3,
        FAILURE = NONTASK,
        NORMAL = ACTION,
        TERMINATORTASK = TASKLIST,
        OnTaskListList = ACTION,
        TASKXPARENT = 0x4,
    }
}
