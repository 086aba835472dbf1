/*
 * Lists ROI privilege types, numbered from 0 in declaration order; similar names such as Fulfill,
 * FulfillROI and FulFillROIRequest are separate values.
 */
namespace Meldanix.Common.Core
{
    public enum ROIPrivilegeType
    {
        RejectionRescindAccess,
        Cancel,
        FulfillROI,
        Create,
        Fulfill,
        Approve,
        ManageAttachments,
        AssignRequests,
        EditAndRelease,
        ApproveAndReturn,
        ViewAndCreateNoAttachments,
        Print,
        EditExportPrivilege,
        Assign,
        FulFillROIRequest,
        ConfigViewMode,
        ConfigEditMode,
        NewROI,
    }
}
