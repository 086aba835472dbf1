using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Engine.Core.Workflow;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Unity;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Workflow.Core.Unity
{
  /// <summary>
  /// ScriptDescriptor used for workflow process approval
  /// </summary>
  public class WorkflowApprovalConditionScriptDescriptor : CoreWorkflowScriptDescriptor, IWorkflowApprovalConditionScriptDescriptor
  {
    /// <summary>
    /// Gets or sets the WorkItem
    /// </summary>
    public IWorkItem WorkItem
    {
      // May be null; GetParameters then sends no work item parameter, and GetIdentityString prints
      // "Null".
      get; set;
    }

    /// <summary>
    /// Gets or sets the Queue
    /// </summary>
    public IQueue Queue
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets the UnityScriptPropertyBag for session properties
    /// </summary>
    public UnityScriptPropertyBag SessionPropertyBag { get; set; }

    /// <summary>
    /// Gets or sets the UnityScriptPropertyBag for scoped properties
    /// </summary>
    public UnityScriptPropertyBag ScopedPropertyBag { get; set; }

    /// <summary>
    /// Gets the condition result returned by the script
    /// </summary>
    public bool ConditionResult { get; private set; }

    /// <summary>
    /// Gets the event executor name associated with this script descriptor
    /// </summary>
    public override string EventExecutorName
    {
      get
      {
        // Reads WorkItem directly, so WorkItem must be set before the script is dispatched.
        return DetermineEventExecutorName(WorkItem);
      }
    }

    #region Constructors

    public WorkflowApprovalConditionScriptDescriptor(Meldanix.Core.Session session)
      : base(session)
    {
      Guard.DoNotVerify(session);
    }

    #endregion Constructors

    #region CoreUnityScriptDescriptor overrides

    /// <inheritdoc />
    public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
    {
      Guard.DoNotVerify(parameters);

      base.GetParameters(parameters);

      // A null name means either no work item or an EntityItem; in both cases no work item
      // parameter is sent.
      string workItemParameterName = WorkItem != null
        ? DetermineWorkItemParameterName(WorkItem)
        : null;

      if (workItemParameterName != null)
      {
        // Serialize whatever work item is present. We expect Document, Folder, and WorkViewObject
        // types to have script implementations.
        Element workItemElement = Meldanix.Core.Unity.UnitySerializer.Serialize(WorkItem, Session);
        parameters.SetParameter(workItemParameterName, workItemElement);
      }

      // QueueID is always sent; 0 stands for no queue.
      parameters.SetParameter<long>("QueueID", Queue != null ? Queue.ID : 0L);
      parameters.SetParameter("SessionPropertyBag", SessionPropertyBag);
      parameters.SetParameter("ScopedPropertyBag", ScopedPropertyBag);
    }

    /// <inheritdoc />
    public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
    {
      Guard.DoNotVerify(results);

      // When the script returns no "ConditionResult", the out value is false, so a missing result
      // counts as a failed condition.
      bool conditionResult;
      results.TryGetResult("ConditionResult", out conditionResult);
      ConditionResult = conditionResult;

      base.SetResults(results);
    }

    /// <inheritdoc />
    public override string GetIdentityString()
    {
      return String.Format("WorkItem: {0}\nQueue: {1}",
          WorkItem != null ? WorkItem.Name : "Null",
          Queue != null ? Queue.Name : "Null");
    }

    #endregion CoreUnityScriptDescriptor overrides

    #region private methods

    private string DetermineEventExecutorName(IWorkItem workItem)
    {
      Guard.DoNotVerify(workItem);

      // Switches on the WorkItem property rather than the parameter; both refer to the same object
      // on every call here.
      switch (WorkItem.WorkItemType)
      {
        case WorkItemType.Document:
          return EventExecutorNames.IWorkflowApprovalConditionScript_Document;

        case WorkItemType.Folder:
          return EventExecutorNames.IWorkflowApprovalConditionScript_Folder;

        case WorkItemType.WorkViewObject:
          return EventExecutorNames.IWorkflowApprovalConditionScript_WorkViewObject;

        case WorkItemType.EntityItem:
          return EventExecutorNames.IWorkflowApprovalConditionScript_EntityItem;

        // Unknown types give a null executor name instead of throwing, whereas
        // DetermineWorkItemParameterName throws for them.
        default:
          return null;
      }
    }

    /// <summary>
    /// Determines the WorkItem event parameter name 
    /// </summary>
    /// <param name="workItem">The work item being handled</param>
    /// <returns>The parameter name</returns>
    private string DetermineWorkItemParameterName(IWorkItem workItem)
    {
      Guard.DoNotVerify(workItem);

      switch (WorkItem.WorkItemType)
      {
        case WorkItemType.Document:
          return "Document";

        case WorkItemType.Folder:
          return "Folder";

        case WorkItemType.WorkViewObject:
          return "WorkViewObject";

        // There is no script signature for entity items. If it does get through to the
        // script executor, we expect a message to be logged to explain why the script
        // should not be running.
        case WorkItemType.EntityItem:
          return null;

        default:
          // Only types listed above reach the script; any newly added WorkItemType fails here
          // until it is given a case.
          throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, "Unknown WorkItemContentType: {0}", WorkItem.WorkItemType));
      }
    }
    #endregion private methods
  }
}
