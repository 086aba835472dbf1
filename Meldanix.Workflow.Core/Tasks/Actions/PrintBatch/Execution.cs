/*
 * Prints a batch of documents for a workflow item. Execute has GetDocumentsForBatch fill a list
 * and hands that list to the shared print handler. Resume runs after a suspended print task
 * returns. GetDocumentsForBatch can start the list with the item's own document. It then builds a
 * folder of the configured folder type, copies each of the item's keywords into it, and queries
 * that folder with keyword and query security checks lifted. Execute sets Success once printing is
 * handed off and Error when the list stays empty.
 */
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintBatch;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.Options;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Tasks.Actions.PrintBatch
{
  /// <summary>Prints a batch of documents found through a folder built from the item's keywords.</summary>
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
  {
    /// <summary>
    /// Caps only the query results; the item's own document is added before counting starts, so a
    /// batch can hold up to 251 documents.
    /// </summary>
    private const int BatchLimit = 250;

    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IDocumentQueryProvider _documentQueryProvider;
    private readonly IFolderTypeProvider _folderTypeProvider;
    private readonly IOptions<WorkflowOptions> _workflowOptions;

    public Execution(ITaskExecutionUtils taskExecutionUtils, IDocumentQueryProvider documentQueryProvider, IFolderTypeProvider folderTypeProvider, IOptions<WorkflowOptions> workflowOptions)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(documentQueryProvider, nameof(documentQueryProvider));
      Guard.VerifyArgumentNotNull(folderTypeProvider, nameof(folderTypeProvider));
      Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));

      _taskExecutionUtils = taskExecutionUtils;
      _documentQueryProvider = documentQueryProvider;
      _folderTypeProvider = folderTypeProvider;
      _workflowOptions = workflowOptions;
    }

    /// <inheritdoc />
    public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      ExecutionResult result = ExecutionResult.None;
      List<IDocument> printableDocs = new List<IDocument>();
      // The list is filled in place; an unknown folder type throws TaskTypeConfigurationException
      // from here, before any printing or status change.
      GetDocumentsForBatch(session, item, args, configuration, printableDocs);

      if (printableDocs.Count > 0)
      {
        // A batch never prints a page range, so the specific-pages flag is false and the start and
        // end pages are 0. The last argument is true only when the configured platform is
        // CaptureHost. The handler's result is returned unchanged.
        result = _taskExecutionUtils.WorkItems.HandlePrint(
          session,
          args,
          item,
          printableDocs,
          configuration.PrintQueueID,
          configuration.PrintFormatID,
          configuration.IsPrintDialogShowed,
          configuration.IsFirstRevisionPrinted,
          false,
          0,
          0,
          _workflowOptions.Value.Platform == Platforms.CaptureHost);
        args.LastExecutionStatus = LastExecutionStatus.Success;
      }
      else
      {
        // Reached only when IsThisDocumentIncluded is off and the folder query found no documents,
        // since the included document is always added first.
        args.LastExecutionStatus = LastExecutionStatus.Error;
      }

      return result;
    }

    /// <inheritdoc />
    public override ExecutionResult Resume(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, 
      ITaskExecutionArgs args, ISuspendedTask resumedTask)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));
      Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

      // Resume only reports failure; a successful resume keeps the status already set by Execute.
      if (((Meldanix.Workflow.SuspendedTasks.PrintSuspendedTask)resumedTask).Result == Meldanix.Workflow.Tasks.SuspendedTaskResult.Failed)
      {
        args.LastExecutionStatus = LastExecutionStatus.Error;
      }

      // None is returned whether the resumed print failed or not; the outcome is carried only by
      // LastExecutionStatus.
      return ExecutionResult.None;
    }

    #region Helpers

    /// <summary>
    /// Adds the current document if configured, then builds a folder from the item's keywords,
    /// queries the folder, and adds the results to the document list
    /// </summary>
    /// <param name="session">the session to use</param>
    /// <param name="item">The item whose keywords fill the folder</param>
    /// <param name="args">The task execution arguments</param>
    /// <param name="config">The task configuration</param>
    /// <param name="documentList">List of documents to populate</param>
    private void GetDocumentsForBatch(ISession session, IWorkItemWithKeywords item, ITaskExecutionArgs args, TaskConfiguration config, List<IDocument> documentList)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(args, nameof(args));
      Guard.VerifyArgumentNotNull(config, nameof(config));
      Guard.VerifyArgumentNotNull(documentList, nameof(documentList));

      if (config.IsThisDocumentIncluded)
      {
        IDocument curDoc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
        documentList.Add(curDoc);
      }

      // The folder type is looked up among those of the session's data source; an ID not found
      // there stops the task before any folder or query is built.
      IFolderType folderType = _folderTypeProvider.GetFolderTypes(session.DataSourceName).Find(config.FolderTypeID);
      if (folderType == null)
      {
        throw new TaskTypeConfigurationException($"Invalid folder type with ID #{config.FolderTypeID} configured");
      }

      IFolder folder = folderType.CreateFolder(session);

      //Get keywords from item and add it into folder
      foreach (IKeyword keyword in item.Keywords)
      {
        // The result of TryAddKeyword is not checked, so a keyword that is not added does not stop
        // the batch.
        folder.TryAddKeyword(keyword);
      }

      // Both overrides stay active through query execution and the whole enumeration of results,
      // and are disposed in reverse order as the blocks close.
      using (session.Security.OverrideKeywordSecurityChecks())
      {
        using (session.Security.OverrideDocumentQuerySecurityChecks())
        {
          var documentQuery = _documentQueryProvider.Create(session);
          documentQuery.ConsumeQuery = false;
          documentQuery.AddFolder(folder);
          using (IDocumentResults results = documentQuery.Execute())
          {
            int counter = 0;
            while (results.MoveNext())
            {
              documentList.Add(results.Current);
              counter += 1;

              //Limit the number of results per batch job
              if (counter == BatchLimit)
              {
                // Stops after 250 results; any further matches are left unread and not printed.
                break;
              }
            }
          }
        }
      }
    }
    #endregion
  }
}
