/*
 * Encodes a task's kind in the low two bits of a ulong, and this enum has no Flags attribute.
 */
namespace Meldanix.Workflow.Cca.Data.Flags;

internal enum TaskListxTaskFlags : ulong
{
    /// <summary>
    /// Mask a value with TaskMask and compare the result: 1 is a rule, 2 an action and 3 a task
    /// list. Deletable, Enabled and Expanded are 5, 6 and 7, which mask to 1, 2 and 3.
    /// </summary>
    TaskMask = 0x00_00000000_00000003,

    Rule = 0x00_00000000_00000001,
    Action = 0x00_00000000_00000002,
    TaskList = 0x00_00000000_00000003,

    // The names under which callers test the task kind.
    TaskIsRule = Rule,
    TaskIsAction = Action,
    TaskIsSubList = TaskList,
    Active = Action,
    Deletable = 5,
    Enabled = 6,
    Expanded = 7,
    SUBTASK_ACTION = Action,
    SUBTASK_RULE = Rule,
    SUBTASK_TASK = TaskList,
    Tasklist = TaskList,
}
