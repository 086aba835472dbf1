using System.Linq;

using Meldanix.Data;
using Meldanix.Workflow.Core.Security;
using Meldanix.Unity;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    public enum OwnershipLogFlags : int
    {
        /// <summary>
        /// The five operation flags occupy the low bits and are covered by OwnershipOperMask.
        /// </summary>
        TakeOwnership =        0x0001,
        SuspendWorkitem =    0x0002,    // owner is suspending
        RestoreWorkitem =    0x0004,    // owner is coming off suspension
        ReleaseOwnership =    0x0008,    // reset the ownership of the workitem
        ChangeOwnership =    0x0010,    // change the owner of the workitem

        /// <summary>
        /// Covers bits 0x0001 through 0x0010, so masking a value with it yields only the ownership
        /// operation, dropping the inherit and privilege bits.
        /// </summary>
        OwnershipOperMask =    0x001f,

        // use the RoutingPreferences

        // of the next queue to get
        // ownership setting (this is
        // mutually exclusive with "inherit from last owner"

        // setting)
        InheritOwnershipFromPrevQueue =    
            0x1000,

        // last owner of the
        // workitem will be the owner of the next queue

        // (this is mutually exclusive with Inherit from
        // previous queue settings)
        InheritOwnershipFromLastOwner =
            0x2000,

        // insufficient privileges
        // to execute certain operations occurred and was
        // passed off to async processor
        InsufficientPrivilege =    0x4000,

        // mask to check if either inherit flag was passed
        TakeOwnershipMask =
            InheritOwnershipFromPrevQueue |
            InheritOwnershipFromLastOwner
    }
}
