/*
 * Custom notification kinds with a long backing type; values run 0 to 3 and are ordinals, not
 * bits.
 */
namespace Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications
{
    public enum CustomNotificationType : long
    {
        DocumentAddedToApprovalGroup = 0x00000000,
        DocumentApprovedByApprovalGroup = 0x00000001,
        DocumentRejectedByApprovalGroup = 0x00000002,
        DocumentAddedToReadingGroup = 0x00000003
    }
}
