/*
 * Lists the kinds of timer action: transition, re-evaluate and notify.
 */
namespace Meldanix.Common.Core
{
    public enum TimerActionType
    {

        Transition,
        Reevaluate,
        Notify,
    }
}
