/*
 * Lists six license assignment kinds, implicitly numbered zero through five in declared order.
 */
namespace Meldanix.Common.Core
{
    public enum LicenseAssignmentType
    {
        UserInitiated,
        Customer,
        Implicit,
        Concurrent,
        Explicit,
        Manual,
    }
}
