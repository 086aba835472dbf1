/*
 * Publishes the full type names of the approval executors as strings. There is one per pairing of
 * script interface (condition or role member) and content kind (document, entity item, folder,
 * WorkView object). The values come from typeof(...).FullName, so they follow any rename or
 * namespace move of the executor types. They are computed once, when the static class is
 * initialized.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
  public static class EventExecutorNames
  {
    public static readonly string IWorkflowApprovalConditionScript_Document = typeof(DocumentWorkflowApprovalConditionEventExecutor).FullName;
    public static readonly string IWorkflowApprovalConditionScript_EntityItem = typeof(EntityItemWorkflowApprovalConditionEventExecutor).FullName;
    public static readonly string IWorkflowApprovalConditionScript_Folder = typeof(FolderWorkflowApprovalConditionEventExecutor).FullName;
    public static readonly string IWorkflowApprovalConditionScript_WorkViewObject = typeof(WorkViewObjectWorkflowApprovalConditionEventExecutor).FullName;

    public static readonly string IWorkflowApprovalRoleMemberScript_Document = typeof(DocumentWorkflowApprovalRoleMemberEventExecutor).FullName;
    public static readonly string IWorkflowApprovalRoleMemberScript_EntityItem = typeof(EntityItemWorkflowApprovalRoleMemberEventExecutor).FullName;
    public static readonly string IWorkflowApprovalRoleMemberScript_Folder = typeof(FolderWorkflowApprovalRoleMemberEventExecutor).FullName;
    public static readonly string IWorkflowApprovalRoleMemberScript_WorkViewObject = typeof(WorkViewObjectWorkflowApprovalRoleMemberEventExecutor).FullName;
  }
}
