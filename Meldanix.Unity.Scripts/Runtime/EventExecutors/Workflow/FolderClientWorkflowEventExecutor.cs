/*
 * Client workflow executor for a folder. It looks the folder up by ContentID through folder
 * management and builds client event arguments around it. Before execution it rejects a folder
 * that was not found, naming ContentID as the bad parameter because the lookup used that value.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
  internal class FolderClientWorkflowEventExecutor : ClientWorkflowEventExecutor
  {
    public Meldanix.Unity.Folder Folder { get; set; }

    public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
    {
      base.SetParameters(parameters);

      this.Folder = this.Application.Core.FolderManagement.GetFolderByID(this.ContentID);

      this.EventArgs = new Meldanix.Unity.Workflow.ClientWorkflowEventArgs(this.Folder,
                                                     this.Queue,
                                                     this.SessionPropertyBag,
                                                     this.ScopedPropertyBag,
                                                     this.PersistentPropertyBag,
                                                     this.BatchDocumentsRemaining,
                                                     this.ScriptResult);
    }

    protected override void BeforeExecuteEvent()
    {
      base.BeforeExecuteEvent();

      // Checked after the base, so bag and argument errors are raised first.
      if (this.Folder == null)
      {
        throw new EventExecutor.InvalidParameterException("ContentID");
      }
    }
  }
}
