/*
 * Defines public bit flags for a timer, kept together in one long. They set when the timer fires,
 * after how long by time unit or business days, logging, execution windows and scheduler handling.
 */
namespace Meldanix.Workflow.Cca.Data.Flags;
using System;

[Flags]
public enum TimerFlags : long
{
    /// <summary>
    /// Each member below has its own bit, from 0x100 up to 0x20000000, and no member uses bits 0x2
    /// through 0x80.
    /// </summary>
    AtCertainTime               = 0x00000100,
    EveryPeriod                 = 0x00000200,
    AfterDocInQueue             = 0x00000400,
    AfterMinutes                = 0x00000800,
    AfterHours                  = 0x00001000,
    AfterDays                   = 0x00002000,
    AfterDocMinutes             = 0x00004000,
    AfterDocHours               = 0x00008000,
    AfterDocDays                = 0x00010000,

    FirstDocOnly                = 0x00020000,
    UseExecutionWindows         = 0x00040000,
    Log                         = 0x00080000,
    AfterBusinessDays           = 0x00100000,
    AfterDocBusinessDays        = 0x00200000,
    RuleQueueTimer              = 0x00400000,

    RespectSortOrder            = 0x00800000,
    ExWindowImmediateStop       = 0x01000000,
    RespectOwnership            = 0x02000000,
    SchedulerTimer              = 0x04000000,
    SchedulerTimerAfterItemInQueue = 0x08000000,
    ConvertedToSchedulerTimer   = 0x10000000,
    ServiceExecuteClearsScopedPropertyBagAfterAllItems = 0x20000000,
    /// <summary>
    /// Unity3 takes bit 0x1, below every other member, so it can be combined with any of them.
    /// </summary>
    Unity3 = 1,
}
