/*
 * Lists the kinds of object a timer action can belong to.
 */
namespace Meldanix.Common.Core
{
    public enum TimerActionParentType
    {
        SPTimer,
        SchedulerTask,
        CenteraClipStoreActionSet,
        RetentionAdvancedSetActions,
        DocType,
    }
}
