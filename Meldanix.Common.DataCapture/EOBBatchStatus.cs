/*
 * Declares the enum type for an EOB batch status, with no named members.
 */
namespace Meldanix.Common.DataCapture
{
    public enum EOBBatchStatus
    {

    }
}
