using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Unity;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Engine.Core.Workflow;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Portfolios;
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
  /// Represents the script that determines which users are eligible to assign a work item
  /// to an approval role, via the calling of the ApprovalRoleMemberScript
  /// </summary>
  public class WorkflowApprovalRoleMemberScriptDescriptor : CoreWorkflowScriptDescriptor, IWorkflowApprovalRoleMemberScriptDescriptor
  {
    /// <summary>
    /// Gets or sets the WorkItem
    /// </summary>
    public IWorkItem WorkItem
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
    /// Gets the returned users that are eligible for the role
    /// </summary>
    public IEnumerable<long> MemberIDs
    {
      get; private set;
    }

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

    /// <summary>
    /// The ISession must really be an Meldanix.Core.Session; any other implementation makes the cast
    /// throw before the guard runs.
    /// </summary>
    public WorkflowApprovalRoleMemberScriptDescriptor(Meldanix.ISession session)
      : base((Meldanix.Core.Session)session)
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
        // Serialize whatever work item is present. We expect Document, Folder, and WorkViewObject
        // types to have script implementations.
        Element workItemElement = Meldanix.Core.Unity.UnitySerializer.Serialize(WorkItem, Session);
        parameters.SetParameter(workItemParameterName, workItemElement);
      }

      parameters.SetParameter("SessionPropertyBag", SessionPropertyBag);
      parameters.SetParameter("ScopedPropertyBag", ScopedPropertyBag);
    }

    /// <inheritdoc />
    public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
    {
      Guard.DoNotVerify(results);

      List<long> users;
      // TryGetResult requires the result to be List<long>; when it is missing, users stays null.
      results.TryGetResult<List<long>>("MemberIDs", out users);
      // A missing result becomes an empty list, so MemberIDs is never null after SetResults.
      MemberIDs = users ?? new List<long>() { };

      base.SetResults(results);
    }

    /// <inheritdoc />
    public override string GetIdentityString()
    {
      return String.Format("WorkItem: {0}",
          WorkItem != null ? WorkItem.Name : "Null");
    }

    #endregion CoreUnityScriptDescriptor overrides

    #region private methods

    private string DetermineEventExecutorName(IWorkItem workItem)
    {
      Guard.DoNotVerify(workItem);

      // EntityItem has an executor name even though no work item parameter is sent for it.
      switch (WorkItem.WorkItemType)
      {
        case WorkItemType.Document:
          return EventExecutorNames.IWorkflowApprovalRoleMemberScript_Document;

        case WorkItemType.Folder:
          return EventExecutorNames.IWorkflowApprovalRoleMemberScript_Folder;

        case WorkItemType.WorkViewObject:
          return EventExecutorNames.IWorkflowApprovalRoleMemberScript_WorkViewObject;

        case WorkItemType.EntityItem:
          return EventExecutorNames.IWorkflowApprovalRoleMemberScript_EntityItem;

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
          throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, "Unknown WorkItemContentType: {0}", WorkItem.WorkItemType));
      }
    }
    #endregion private methods
  }
}
