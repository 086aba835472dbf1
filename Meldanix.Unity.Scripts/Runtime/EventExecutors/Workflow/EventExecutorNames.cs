/*
 * Publishes the full type names of the workflow executors as strings, one per script interface and
 * content kind. Server-side workflow scripts have five entries, including EIS message items;
 * client workflow scripts have four. Each value is taken from typeof(...).FullName when the static
 * class initializes, so renaming an executor type updates the string.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  public static class EventExecutorNames
  {
    public static readonly string IWorkflowScript_Document = typeof(DocumentWorkflowEventExecutor).FullName;
    public static readonly string IWorkflowScript_EntityItem = typeof(EntityItemWorkflowEventExecutor).FullName;
    public static readonly string IWorkflowScript_Folder = typeof(FolderWorkflowEventExecutor).FullName;
    public static readonly string IWorkflowScript_WorkViewObject = typeof(WorkViewObjectWorkflowEventExecutor).FullName;
    public static readonly string IWorkflowScript_EISMessageItem = typeof(EISMessageItemWorkflowEventExecutor).FullName;

    public static readonly string IClientWorkflowScript_Document = typeof(DocumentClientWorkflowEventExecutor).FullName;
    public static readonly string IClientWorkflowScript_EntityItem = typeof(EntityItemClientWorkflowEventExecutor).FullName;
    public static readonly string IClientWorkflowScript_Folder = typeof(FolderClientWorkflowEventExecutor).FullName;
    public static readonly string IClientWorkflowScript_WorkViewObject = typeof(WorkViewObjectClientWorkflowEventExecutor).FullName;
  }
}
