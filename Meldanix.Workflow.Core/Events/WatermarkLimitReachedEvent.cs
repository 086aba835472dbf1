using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Core.Trace;


namespace Meldanix.Workflow.Core.Events
{
    /// <summary>
    /// Queue has hit a watermark limit
    /// </summary>
    public class WatermarkLimitReachedEvent : IWorkflowEventOriginator
	{
		private readonly IWorkItem _workItem;
		private readonly IQueue _queue;
		private readonly Meldanix.Core.Session _session;
		private readonly Int64 _itemCount;
		private readonly WatermarkHitTypes _hitType;

		/// <summary>
		/// Queue has hit a watermark limit
		/// </summary>
		public WatermarkLimitReachedEvent(Meldanix.ISession session, IWorkItem workItem, IQueue queue, Int64 itemCount, WatermarkHitTypes hitType)
        {
			Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
			Workflow.Shared.Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
			Workflow.Shared.Guard.VerifyArgumentNotNull(queue, nameof(queue));
			// The item count is stored as given, with no range check, so zero or negative values
			// pass through.
			Workflow.Shared.Guard.DoNotVerify(itemCount);

			_workItem = workItem;
			_queue = queue;
			// The cast throws if the session is an ISession that is not an Meldanix.Core.Session.
			_session = (Meldanix.Core.Session)session;
			_itemCount = itemCount;
			_hitType = hitType;
		}


        #region IWorkflowEventOriginator Members

		/// <summary>
		/// Event source
		/// </summary>
		public WorkflowEventSource WorkflowEventSource => WorkflowEventSource.Core;


        /// <summary>
        /// Event Category ID
        /// </summary>
        public Int64 WorkflowEventCategory => 5;


		/// <summary>
		/// Callback method to get the event propeerties
		/// </summary>
		public TryGetWorkflowEventProperties Callback => setWatermarkReachedEventProperties;


		#endregion


		/// <summary>
		/// Load th event properties into the provided property bag
		/// </summary>		
		private bool setWatermarkReachedEventProperties(Int64 eventid, Types.PropertyBag props)
		{
			Workflow.Shared.Guard.DoNotVerify(eventid);
			Workflow.Shared.Guard.VerifyArgumentNotNull(props, nameof(props));

			// A missing QueueID is traced here, but unlike the ownership event it does not change
			// the result.
			if (!props.ContainsKey("QueueID"))
			{
				WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Expected, "Expected Event Prop '{0}' not found", "QueueID");
			}
			else
			{
				props["QueueID"] = _queue.ID;
			}

			if (props.ContainsKey("QueueName"))
			{
				props["QueueName"] = _queue.Name;
			}

			if (props.ContainsKey("ItemCount"))
			{
				props["ItemCount"] = _itemCount;
			}

			// Each of the four flags compares against a single hit type, so at most one of them is
			// true for an event. A hit type matching none of them leaves all four false.
			if (props.ContainsKey("HighWMExceeding"))
			{
				props["HighWMExceeding"] = _hitType == WatermarkHitTypes.HighWatermarkHit;
			}

			if (props.ContainsKey("BelowLowWM"))
			{
				props["BelowLowWM"] = _hitType == WatermarkHitTypes.LowWatermarkHit;
			}

			if (props.ContainsKey("BackBelowHighWM"))
			{
				props["BackBelowHighWM"] = _hitType == WatermarkHitTypes.BackBelowHighWatermark;
			}

			if (props.ContainsKey("BackOverLowWM"))
			{
				props["BackOverLowWM"] = _hitType == WatermarkHitTypes.BackAboveLowWatermark;
			}

			// The keys are copied to a list first, so the loop works on a fixed snapshot of the
			// bag while it reads each value.
			foreach (string key in new List<String>(props.Keys.Cast<string>()))
			{
				WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.ResultData,
					"Event Prop: Name '{0}' Value '{1}'", key, props[key]);
			}

			// Always returns true, even when a requested key such as QueueID was absent.
			return true;
		}
	}
}
