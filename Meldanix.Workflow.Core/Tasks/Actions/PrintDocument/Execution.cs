/*
 * Prints either the item's own document or, when a related-items configuration is set, the
 * documents among the item's related items. Execute collects these into a list and passes them to
 * the shared print handler together with the configured page range. Resume runs after a suspended
 * print task completes and can only move the status to Error. LastExecutionStatus is Success when
 * at least one document reached the handler and Error otherwise.
 */
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintDocument;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.Options;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Tasks.Actions.PrintDocument
{
  /// <summary>Prints the current document or the documents related to it.</summary>
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IOptions<WorkflowOptions> _workflowOptions;

    public Execution(ITaskExecutionUtils taskExecutionUtils, IOptions<WorkflowOptions> workflowOptions)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));

      _taskExecutionUtils = taskExecutionUtils;
      _workflowOptions = workflowOptions;
    }

    /// <inheritdoc />
    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      ExecutionResult result = ExecutionResult.None;
      List<IDocument> printableDocs = new List<IDocument>();
      // Related mode replaces the current document; the item itself is added only in the else
      // branch.
      if (configuration.RelatedConfiguration != null)
      {
        bool hasRelatedItemNotDocument = false;

        // Related items with read-only keywords are included. The results are disposed when the
        // loop ends, and each related document is converted through GetWorkItemAs before it is
        // added.
        using (IRelatedWorkItemResults docs = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item,
          includeItemsWithReadOnlyKeywords: true, args, configuration.RelatedConfiguration))
        {
          while (docs.MoveNext())
          {
            //Skip all workitems that is not IDocument
            if (docs.Current as IDocument != null)
            {
              IDocument currDoc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(docs.Current);
              printableDocs.Add(currDoc);
            }
            else if (!hasRelatedItemNotDocument)
            {
              hasRelatedItemNotDocument = true;
            }
          }
        }

        // Skipped non-document items give a single trace line however many there are; for example,
        // three skipped items still write one line.
        if (hasRelatedItemNotDocument)
        {
          args.WorkflowTrace.Write($"Some related items, which are not OnBase document, are found and skipped.");
        }
      }
      else
      {
        //Handle print workflow task
        IDocument curDoc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
        printableDocs.Add(curDoc);
      }


      if (printableDocs.Count > 0)
      {
        // Unlike the batch print, the configured specific-pages flag and start and end pages are
        // passed through here.
        result = _taskExecutionUtils.WorkItems.HandlePrint(
          session,
          args,
          item,
          printableDocs,
          configuration.PrintQueueID,
          configuration.PrintFormatID,
          configuration.IsPrintDialogShowed,
          configuration.IsFirstRevisionPrinted,
          configuration.AreSpecificPagesPrinted,
          configuration.StartPage,
          configuration.EndPage,
          _workflowOptions.Value.Platform == Platforms.CaptureHost);
        args.LastExecutionStatus = LastExecutionStatus.Success;
      }
      else
      {
        // Only reachable in related mode when no related item was a document; the current-document
        // branch always adds one entry.
        args.LastExecutionStatus = LastExecutionStatus.Error;
      }

      return result;
    }

    /// <inheritdoc />
    public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, 
      ITaskExecutionArgs args, ISuspendedTask resumedTask)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));
      Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

      // The cast assumes the suspended task is a PrintSuspendedTask; any other type throws
      // InvalidCastException.
      if (((Meldanix.Workflow.SuspendedTasks.PrintSuspendedTask)resumedTask).Result == Meldanix.Workflow.Tasks.SuspendedTaskResult.Failed)
      {
        args.LastExecutionStatus = LastExecutionStatus.Error;
      }

      return ExecutionResult.None;
    }
  }
}
