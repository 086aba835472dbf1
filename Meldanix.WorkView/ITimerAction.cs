/*
 * Read-only record of an action attached to a timer, with its type, flags and parameters.
 */
namespace Meldanix.WorkView
{
    public interface ITimerAction
    {
        long ActionFlags { get; }
        long ActionID { get; }
        string ActionParams { get; }
        long ActionType { get; }
        long ID { get; }
        long TimerNum { get; }
    }
}
