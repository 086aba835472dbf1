using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetFolderAndTemplate
{
  /// <summary>
  /// Internal class for executing tasks
  /// </summary>
  internal class Execution : ExecutionBase<Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate.TaskConfiguration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly ILifeCycleProvider _lifeCycleProvider;
    private readonly ISessionCache _sessionCache;

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution"/> class.
    /// </summary>
    /// <param name="taskExecutionUtils">The task execution utils to use.</param>
    /// <param name="lifeCycleProvider">The lifecycle provider to use.</param>
    /// <param name="sessionCache">The session cache to use.</param>
    public Execution(
      ITaskExecutionUtils taskExecutionUtils,
      ILifeCycleProvider lifeCycleProvider,
      ISessionCache sessionCache)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
      Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
      Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
      _taskExecutionUtils = taskExecutionUtils;
      _lifeCycleProvider = lifeCycleProvider;
      _sessionCache = sessionCache;
    }

    /// <summary>
    /// Execute the action of this task with the given tookit and item
    /// </summary>
    /// <param name="session">The session to use.</param>
    /// <param name="item">The item on which the action occurs.</param>
    /// <param name="queue">The queue the item is in</param>
    /// <param name="configuration">The configuration for the task type</param>
    /// <param name="args">Arguments pertaining to the task execution.</param>
    /// <returns>The result value of the execution.  For now, always returns 0</returns>
    public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate.TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.VerifyArgumentNotNull(queue, "queue");
      Guard.VerifyArgumentNotNull(configuration, "configuration");
      Guard.VerifyArgumentNotNull(args, "args");

      // Unity life cycle queues are rejected before any display information is changed.
      if (queue.IsUnityLifeCycle)
      {
        throw new TaskTypeConfigurationException(
          Strings.GetString(
            "STR_RC_ACTION_NOT_SUPPORTED_IN_UNITY_LC",
            Strings.GetString("STR_RC_WFACTION_SYS_SET_FOLDER_AND_TEMPLATE")));
      }

      // The status stays Warning while a client display task is pending. Resume later sets it to
      // Success.
      args.LastExecutionStatus = LastExecutionStatus.Warning;

      ExecutionResult executionResult = ExecutionResult.None;

      long workItemQueueID;
      long folderTypeID;
      long folderTemplateID;
      bool suppressDisplay;

      GetRuntimeOptions(
        args,
        configuration,
        session,
        item,
        out workItemQueueID,
        out folderTypeID, out folderTemplateID,
        out suppressDisplay);

      // The shared display info is updated even when the client cannot display the list, so later
      // readers in the same session see these IDs.
      IRelatedItemsDisplayInfo relatedItemsDisplayInfo = _sessionCache.GetRelatedItemsDisplayInfo(session);

      relatedItemsDisplayInfo.QueueID = workItemQueueID;
      relatedItemsDisplayInfo.RelatedItemsKeyID = folderTypeID;
      relatedItemsDisplayInfo.FolderTemplateID = folderTemplateID;
      relatedItemsDisplayInfo.SetFromAction = true;

      // The suspended task is chosen by what the client supports. The no-refresh variant is used
      // only when refresh is suppressed and the client supports it.
      if (suppressDisplay == false &&
          args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.CreateQueueRelatedList))
      {
        executionResult = new ExecutionResult(
          new SetFolderAndTemplateSuspendedTask(item)
          {
            FolderTypeID = folderTypeID,
            FolderTemplateID = folderTemplateID
          });
      }
      else if (suppressDisplay &&
               args.IsSuspendedTaskTypeSupportedByClient(
                 SuspendedTaskType.CreateQueueRelatedListWithoutRefreshingTaskArgs))
      {
        executionResult = new ExecutionResult(
          new SetFolderAndTemplateNoRefreshSuspendedTask(item)
          {
            FolderTypeID = folderTypeID,
            FolderTemplateID = folderTemplateID
          });
      }
      else
      {
        // Client cannot display list so just set to success
        args.LastExecutionStatus = LastExecutionStatus.Success;
      }

      return executionResult;
    }

    /// <summary>
    /// Resumes executing a task after a UI component resumes the task.
    /// </summary>
    /// <param name="session">The session to use</param>
    /// <param name="item">The <see cref="T:Meldanix.Core.IWorkItem" /> on which the task is executing.</param>
    /// <param name="queue">The <see cref="T:Meldanix.Core.IQueue" /> containing the item, or Null if the item
    /// is not in a queue.</param>
    /// <param name="configuration">The task instance (typically, of type
    /// <see cref="T:Meldanix.Workflow.Tasks.TaskConfigurationBase" />) to use for the execution</param>
    /// <param name="args">Arguments pertaining to the task execution.</param>
    /// <param name="genResumedTask">The UI component's information that
    /// may be required to properly resume this task.</param>
    /// <returns>The result of resuming executing this task</returns>
    public override ExecutionResult Resume(
      Meldanix.ISession session,
      IWorkItem item,
      IQueue queue,
      Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate.TaskConfiguration configuration,
      ITaskExecutionArgs args,
      ISuspendedTask genResumedTask)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, "configuration");
      Guard.VerifyArgumentNotNull(args, "args");
      Guard.VerifyArgumentNotNull(genResumedTask, "genResumedTask");

      args.LastExecutionStatus = LastExecutionStatus.Success;

      return (ExecutionResult.None);
    }

    /// <summary>
    /// Gets the input from the configuration
    /// </summary>
    /// <param name="args">The task execution arguments to use.</param>
    /// <param name="configuration">The configuration of the task.</param>
    /// <param name="session">The session to use.</param>
    /// <param name="item">The work item to use.</param>
    /// <param name="workItemQueueID">The ID of the queue that the work item is in.</param>
    /// <param name="folderTypeID">The type ID of the folder to display.</param>
    /// <param name="folderTemplateID">The folder type to display.</param>
    /// <param name="suppressDisplay">Suppress the refreshing of the windowside UI</param>
    private void GetRuntimeOptions(
      ITaskExecutionArgs args,
      Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate.TaskConfiguration configuration,
      Meldanix.ISession session,
      IWorkItem item,
      out long workItemQueueID,
      out long folderTypeID,
      out long folderTemplateID,
      out bool suppressDisplay)
    {
      Guard.VerifyArgumentNotNull(args, "args");
      Guard.VerifyArgumentNotNull(configuration, "configuration");
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");

      workItemQueueID = 0;

      // The queue ID stays 0 when there is no queue, no life cycle, or no queue in the life cycle
      // that holds the item.
      if (args.Queue != null)
      {
        ILifeCycle wfLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, args.Queue.LifeCycleID);
        if (wfLifeCycle != null)
        {
          IQueue wiQueue = wfLifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
          workItemQueueID = wiQueue == null ? 0 : ((ICoreObjectIndexedById)wiQueue).ID;
        }
      }

      folderTypeID = configuration.FolderTypeID;
      // A missing or non-positive folder type is a configuration error and stops the task.
      if (folderTypeID <= 0)
      {
        throw new TaskTypeConfigurationException("Folder type has not been configured");
      }

      suppressDisplay = configuration.SuppressRefresh;

      // Get templateID
      folderTemplateID = 0;

      // In keyword mode, the first keyword value whose localized text names an existing template
      // wins. If none match, the template ID stays 0.
      if (configuration.FromKeyword)
      {
        if (configuration.KeywordTypeID > 0)
        {
          FolderTemplateList folderTemplates = FolderTemplate.GetFolderTemplates(session.DataSourceName);
          IKeywordType kType = KeywordType.FromID(session.DataSourceName, configuration.KeywordTypeID);

          foreach (IKeyword keyword in _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item).GetKeywordsOfType(kType))
          {
            FolderTemplate folderTemplate = folderTemplates.Find(keyword.GetLocalizedString(ForceSecurityMask.No));

            if (folderTemplate != null)
            {
              folderTemplateID = folderTemplate.ID;
              break;
            }
          }
        }
      }
      else
      {
        folderTemplateID = configuration.FolderTemplateID;
      }

      // Due to a bug in the task we have to convert "none" (-1) into a 0
      if (folderTemplateID < 0)
      {
        folderTemplateID = 0;
      }
    }
  }
}
