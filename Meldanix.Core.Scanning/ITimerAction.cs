/*
 * Read-only view of a timer action: its ID, name, active flag, display order, blob number, and its
 * parent ID with the parent's type.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Scanning
{
    public interface ITimerAction
    {
        long ActionID { get;}
        string ActionName { get; }
        bool Active { get;}
        long DisplayOrder { get; }
        long OBBlobNum { get; }
        long ParentID { get;}
        TimerActionParentType ParentType { get;}
        TimerActionType TimerActionType { get;}

    }
}
