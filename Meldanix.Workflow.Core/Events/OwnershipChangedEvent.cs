/*
 * Fills in the data for an event raised when a work item's owner changes. The constructor keeps
 * the work item, and the event system reads the source, the category and Callback. It then calls
 * the callback with a property bag whose existing keys decide which values are written. Only keys
 * already in the bag are set. A missing QueueID is traced and makes the callback return false, but
 * the other keys are still filled. At the end, every key and value is traced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Core.Trace;


namespace Meldanix.Workflow.Core.Events
{
    /// <summary>
    /// Task owner changed
    /// </summary>
    public class OwnershipChangedEvent : IWorkflowEventOriginator
	{
		private readonly Workflow.Core.UnityLifeCycles.UnityWorkItem _workItemInLifecycle;

		/// <summary>
		/// Task owner changed
		/// </summary>
		public OwnershipChangedEvent(Workflow.Core.UnityLifeCycles.UnityWorkItem workItemInLifeCycle)
        {
			Workflow.Shared.Guard.VerifyArgumentNotNull(workItemInLifeCycle, "workiteminlifecycle");
			_workItemInLifecycle = workItemInLifeCycle;
		}


        #region IWorkflowEventOriginator Members

		/// <summary>
		/// Event source
		/// </summary>
		public WorkflowEventSource WorkflowEventSource => WorkflowEventSource.Core;


        /// <summary>
        /// Event Category ID
        /// </summary>
        public Int64 WorkflowEventCategory => 3;


		/// <summary>
		/// Callback method to get the event propeerties
		/// </summary>
		public TryGetWorkflowEventProperties Callback => setOwnershipChangedEventProperties;


		#endregion


		/// <summary>
		/// Load th event properties into the provided property bag
		/// </summary>		
		private bool setOwnershipChangedEventProperties(Int64 eventid, Types.PropertyBag props)
		{
			Workflow.Shared.Guard.DoNotVerify(eventid);
			Workflow.Shared.Guard.VerifyArgumentNotNull(props, nameof(props));

			// Only a missing QueueID key sets this flag; absent optional keys are simply skipped.
			bool runTimeError = false;

			if (!props.ContainsKey("QueueID"))
			{
				WorkflowTrace.GetWorkflowTrace(_workItemInLifecycle.Session).Write(WorkflowTraceLevel.Expected, "Expected Event Prop '{0}' not found", "QueueID");
				runTimeError = true;
			}
			else
			{
				props["QueueID"] = _workItemInLifecycle.QueueID;
			}

			if (props.ContainsKey("QueueName"))
			{
				props["QueueName"] = _workItemInLifecycle.Queue.Name;
			}

			if (props.ContainsKey("NewOwnerID"))
			{
				props["NewOwnerID"] = _workItemInLifecycle.OwnerID;
			}

			if (props.ContainsKey("NewOwnerName"))
			{
				// A work item with no owner object yields an empty name rather than failing.
				props["NewOwnerName"] = (_workItemInLifecycle.Owner == null ? string.Empty : _workItemInLifecycle.Owner.DisplayName);
			}

			if (props.ContainsKey("LastOwnerID"))
			{
				props["LastOwnerID"] = _workItemInLifecycle.PreviousOwnerID;
			}

			if (props.ContainsKey("LastOwnerName"))
			{
				string lastName = string.Empty;
				// The previous owner's name is looked up by ID from the session's data source only
				// for positive IDs; otherwise, or if the lookup returns null, the name stays
				// empty.
				if (_workItemInLifecycle.PreviousOwnerID > 0)
				{
					var lastOwner = Meldanix.Core.User.FromID(_workItemInLifecycle.Session.DataSourceName, _workItemInLifecycle.PreviousOwnerID);
					if (lastOwner != null)
					{
						lastName = lastOwner.Name;
					}
				}
				props["LastOwnerName"] = lastName;
			}

			// The keys are copied into a list so the loop runs over a snapshot instead of the
			// bag's live key collection.
			foreach (string key in new List<String>(props.Keys.Cast<string>()))
			{
				WorkflowTrace.GetWorkflowTrace(_workItemInLifecycle.Session).Write(WorkflowTraceLevel.ResultData, 
					"Event Prop: Name '{0}' Value '{1}'", key, props[key]);
			}

			// True exactly when QueueID was present and filled.
			return (!runTimeError);

		}
	}
}
