/*
 * Workflow action that adds documents to a configured SharePoint search content source. Execute
 * either handles the item itself or walks the related items chosen by the configuration's
 * related-item settings, calling InternalExecute for each. InternalExecute builds a Content record
 * from the content source number and the document ID and hands it to the search adapter module.
 */
using Meldanix.Applications.Sharepoint.SearchAdapter;
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix.Applications.Sharepoint.Services;
using Meldanix.Drawing;
using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using OBContentType = Meldanix.Applications.Sharepoint.SearchAdapter.OBContentType;
using TaskTypeConfigurationException = Meldanix.Workflow.Tasks.TaskTypeConfigurationException;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Core.Workflow.Tasks.SharePoint.Actions.AddToContentSource
{
  class Execution : ExecutionBase<Configuration.SharePoint.Actions.AddToContentSource.Configuration, global::Meldanix.Workflow.IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
      _taskExecutionUtils = taskExecutionUtils;
    }

    /// <summary>
    /// Sets LastExecutionStatus from the outcome. For the item itself, success means
    /// InternalExecute returned None; for related items, success means the enumerator found any
    /// work items, whatever each call returned. The value returned is the last result produced, or
    /// None when there were no related items.
    /// </summary>
    public override ExecutionResult Execute(Meldanix.ISession sessionIn, Meldanix.Workflow.IWorkItem item, Meldanix.Workflow.IQueue queue, Configuration.SharePoint.Actions.AddToContentSource.Configuration configuration, Meldanix.Workflow.Tasks.ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.VerifyArgumentNotNull(configuration, "configuration");
      Guard.VerifyArgumentNotNull(args, "args");

      Session session = (Session)sessionIn;
      ExecutionResult result = ExecutionResult.None;

      if (configuration.RelatedConfiguration == null)
      {
        result = InternalExecute(session, item, configuration);
        if (result == ExecutionResult.None)
          args.LastExecutionStatus = LastExecutionStatus.Succeeded;
        else
          args.LastExecutionStatus = LastExecutionStatus.Failed;
      }
      else
      {
        // The using block disposes the related-item enumerator even when a call throws. A BreakAll
        // or BreakCurrent result stops the walk before the remaining items.
        using (var relatedResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
        {
          while (relatedResults.MoveNext())
          {
            result = InternalExecute(session, relatedResults.Current, configuration);
            if ((result == ExecutionResult.BreakAll) || (result == ExecutionResult.BreakCurrent))
              break;
          }
          if (relatedResults.HasWorkItems)
            args.LastExecutionStatus = LastExecutionStatus.Succeeded;
          else
            args.LastExecutionStatus = LastExecutionStatus.Failed;
        }
      }

      return result;
    }

    private ExecutionResult InternalExecute(Session session, Meldanix.Workflow.IWorkItem document, Configuration.SharePoint.Actions.AddToContentSource.Configuration configuration)
    {
      ExecutionResult result = ExecutionResult.None;

      // A zero content source ID is rejected before any module is created, so each item fails with
      // a configuration exception.
      if (configuration.ContentSourceID == 0)
        throw new TaskTypeConfigurationException("Content source has not been configured");

      Meldanix.Applications.Sharepoint.SearchAdapter.Module spsModule = new Meldanix.Applications.Sharepoint.SearchAdapter.Module(session);

      Content objContent = new Content
      {
        CtSourceNum = configuration.ContentSourceID,
        ObjectID = document.ID,
        ObjectType = OBContentType.Document
      };

      // The returned result is None whenever the module call completes without throwing.
      spsModule.AddContentToContentSrc(objContent);

      return result;
    }
  }
}
