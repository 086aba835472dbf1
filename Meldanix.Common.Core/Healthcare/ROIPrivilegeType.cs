namespace Meldanix.Common.Core.Healthcare
{
    public enum ROIPrivilegeType
    {
        FulfillROI,
        Create,
        NewROI,
        RejectionRescindAccess,
        Approve,
        ViewAndCreateNoAttachments,
        ManageAttachments,
        EditAndRelease,
        ApproveAndReturn,
        AssignRequests,
        Print,
        EditExportPrivilege,
        Assign,
        FulFillROIRequest,
        ConfigEditMode,
        ConfigViewMode,
        Fulfill,
        Cancel
    }
}
