/*
 * Two states, Unlocked (0) and Locked (1), for ERP vendor updates.
 */
namespace Meldanix.Common.DataCapture
{
    public enum ERPVendorUpdateStatus
    {
        Unlocked,
        Locked
    }
}
