using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Engine.Core.Workflow;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow;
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
  /// ScriptDescriptor used for default workflow processes
  /// </summary>
  public class WorkflowScriptDescriptor : CoreWorkflowScriptDescriptor
  {
    /// <summary>
    /// Gets or sets the WorkItem
    /// </summary>
    public IWorkItem WorkItem
    {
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
    /// Gets or sets the UnityScriptPropertyBag for persistent properties
    /// </summary>
    public UnityScriptPropertyBag PersistentPropertyBag { get; set; }

    /// <summary>
    /// Gets or sets the number of documents remaining to be processed in bulk script execution
    /// </summary>
    public long BatchDocumentsRemaining { get; set; }

    /// <summary>
    /// Gets or sets whether the script was executed successfully
    /// </summary>
    public bool ScriptResult { get; set; }

    /// <summary>
    /// Gets the event executor name associated with this script descriptor
    /// </summary>
    public override string EventExecutorName
    {
      get
      {
        return DetermineEventExecutorName(WorkItem);
      }
    }

    #region Constructors

    public WorkflowScriptDescriptor(Meldanix.Core.Session session)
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

      string workItemParameterName = WorkItem != null
        ? DetermineWorkItemParameterName(WorkItem)
        : null;

      if (workItemParameterName != null)
      {
        // Serialize whatever work item is present. We expect Document, Folder, WorkViewObject
        // and EISMessageItem types to have script implementations.
        Element workItemElement = Meldanix.Core.Unity.UnitySerializer.Serialize(WorkItem, Session);
        parameters.SetParameter(workItemParameterName, workItemElement);
      }

      // QueueID is always sent, with 0 meaning no queue; the full Queue element is added only when
      // a queue is present.
      parameters.SetParameter<long>("QueueID", Queue != null ? Queue.ID : 0L);

      if (Queue != null)
      {
        parameters.SetParameter<Element>("Queue", UnitySerializer.Serialize(Queue));
      }
      parameters.SetParameter<UnityScriptPropertyBag>("SessionPropertyBag", SessionPropertyBag);
      parameters.SetParameter<UnityScriptPropertyBag>("ScopedPropertyBag", ScopedPropertyBag);
      parameters.SetParameter<UnityScriptPropertyBag>("PersistentPropertyBag", PersistentPropertyBag);
      parameters.SetParameter<long>("BatchDocumentsRemaining", BatchDocumentsRemaining);
      // The current ScriptResult goes in as input, so a script that does not set it gives back its
      // prior value.
      parameters.SetParameter<bool>("ScriptResult", ScriptResult);
    }

    /// <inheritdoc />
    public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
    {
      Guard.DoNotVerify(results);

      bool boolResult;
      // ScriptResult is overwritten only when the script returns one; otherwise the value set
      // before the run is kept.
      if (results.TryGetResult<bool>("ScriptResult", out boolResult))
      {
        ScriptResult = boolResult;
      }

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

      switch (WorkItem.WorkItemType)
      {
        case WorkItemType.Document:
          return EventExecutorNames.IWorkflowScript_Document;

        case WorkItemType.Folder:
          return EventExecutorNames.IWorkflowScript_Folder;

        case WorkItemType.WorkViewObject:
          return EventExecutorNames.IWorkflowScript_WorkViewObject;

        case WorkItemType.EntityItem:
          return EventExecutorNames.IWorkflowScript_EntityItem;

        // EISMessageItem is supported only by this descriptor; the approval descriptors send it to
        // the default case.
        case WorkItemType.EISMessageItem:
          return EventExecutorNames.IWorkflowScript_EISMessageItem;
          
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

        // EISMessageItem gets a parameter here, while the approval descriptors throw
        // NotSupportedException for it.
        case WorkItemType.EISMessageItem:
          return "EISMessageItem";

        // There is no script signature for entity items. If it does get through to the
        // script executor, we expect a message to be logged to explain why the script
        // should not be running.
        case WorkItemType.EntityItem:
          return null;

        default:
          throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, "Unknown WorkItemContentType: {0}", WorkItem.WorkItemType));
      }
    }
    #endregion private methods
  }
}
