/*
 * Defines bit flags for a task list, kept together in one ulong. They cover break behavior,
 * passwords, execution options and what kind of list it is, such as a system, web, mobile, timer,
 * event or work list. The aliases at the end reuse existing values and add no new bits.
 */
namespace Meldanix.Workflow.Cca.Data.Flags;
using System;

[Flags]
internal enum TaskListFlags : ulong
{
    BreakOnSuccess = 0x00_00000000_00000001,
    BreakOnFailure = 0x00_00000000_00000002,
    PasswordTaskList = 0x00_00000000_00000004,
    PasswordDocument = 0x00_00000000_00000008,

    ContinueAfterTransition = 0x00_00000000_00000010,
    ApplyToBatchTickets = 0x00_00000000_00000020,

    SystemTask = 0x00_00000000_00000040,
    WebTask = 0x00_00000000_00000080,
    Breakpoint = 0x00_00000000_00000100,

    LoadBalancingWork = 0x00_00000000_00000200,
    AllowExecutionFromRelatedItems = 0x00_00000000_00000400,
    RuleQueueOutput = 0x00_00000000_00000800,
    OnAbortTaskList = 0x00_00000000_00001000,

    AvailableInOutlook = 0x00_00000000_00002000,
    TakesOwnership = 0x00_00000000_00004000,

    /// <summary>
    /// Bit 0x8000 is skipped here because REFERENCED_AS_LOAD_BALANCING_WORK below holds it. A new
    /// flag needs a bit that no member uses, such as 0x20000.
    /// </summary>
    Disabled = 0x00_00000000_00010000,

    LogExecution = 0x00_00000000_00040000,

    MobileTask = 0x00_00000000_00080000,
    SystemWorkTaskList = 0x00_00000000_00100000,
    UserWorkTaskList = 0x00_00000000_00200000,

    RuleOnTrueTaskList = 0x00_00000000_00800000,
    RuleOnFalseTaskList = 0x00_00000000_01000000,
    TimerTaskList = 0x00_00000000_02000000,
    UnitySystemTask = 0x00_00000000_04000000,
    PreAssignmentWorkTaskList = 0x00_00000000_08000000,
    PostAssignmentWorkTaskList = 0x00_00000000_10000000,
    EventTaskList = 0x00_00000000_20000000,
    HasContentTypeSet = 0x00_00000000_40000000,

    /// <summary>
    /// Set on an ad hoc task whose copy serves as load-balancing work; takes the first bit that no
    /// other flag uses.
    /// </summary>
    REFERENCED_AS_LOAD_BALANCING_WORK = 0x00_00000000_00008000,

    /// <summary>
    /// The names under which callers use the work task-list flags above.
    /// </summary>
    SystemWork = SystemWorkTaskList,
    /// <summary>
    /// These aliases share values with other members, so Enum.ToString and Enum.GetName may return
    /// any of the names for that value. Code should therefore compare values, not name strings.
    /// </summary>
    SYSTEM_WORK = SystemWorkTaskList,
    IsSystemWork = SystemWorkTaskList,
    UserWork = UserWorkTaskList,
    USER_WORK = UserWorkTaskList,
    IsUserWork = UserWorkTaskList,
    LoadBalancing = LoadBalancingWork,
    LOAD_BALANCING_WORK = LoadBalancingWork,
    IsLoadBalancing = LoadBalancingWork
}
