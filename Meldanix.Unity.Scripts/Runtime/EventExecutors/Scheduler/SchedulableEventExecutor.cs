/*
 * Runs a schedulable script and reports its message, status and processed-item count.
 * SetParameters reads a cancel proxy, and BeforeExecuteEvent rejects a missing one and wraps it in
 * the event args handed to the script. After the script runs, AfterExecuteEvent copies the results
 * out of those args. GetResults then publishes them under the ResultNames keys.
 */
using System;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scheduler {
	public class ParameterNames {
		public static class ISchedulableEventScript {
			/// <summary>
			/// The key the caller uses to supply the ICancelExecuteProxy.
			/// </summary>
			public const string WasCancelledProxyObject = "WasCancelledProxyObject";
		}
	}
	public class ResultNames {
		public static class ISchedulableEventScript {
			public const string Message = "Message";
			public const string Status = "Status";
			public const string ItemsProcessed = "ItemsProcessed";
		}
	}

	/// <summary>
	/// An executor class that executes a schedulable script (like workflow scripts or batch scripts)
	/// </summary>
	class SchedulableEventExecutor : EventExecutor<ISchedulableScript> {
		/// <summary>
		/// The status set in AfterExecuteEvent comes from a numeric cast, so these values must
		/// match the script's internal status numbers.
		/// </summary>
		public enum SchedulabeScriptStatus : long { Unknown = 0, Success = 1, Error = 2 };

		public long ItemsProcessed { get; private set; }
		public string Message { get; private set; }
		public SchedulabeScriptStatus SchedulableStatus { get; private set; }

		private SchedulableEventArgs EventArgs { get; set; }
		public ICancelExecuteProxy CancelProxy { get; set; }

		public override void SetParameters(ISetParametersCollection parameters) {
			base.SetParameters(parameters);

			DefaultSetParametersCollection paramsCollection = new DefaultSetParametersCollection(parameters);

			CancelProxy = paramsCollection.GetParameter<ICancelExecuteProxy>(ParameterNames.ISchedulableEventScript.WasCancelledProxyObject);
		}

		public override void GetResults(IGetResultsCollection results) {
			base.GetResults(results);
			results.SetResult( Meldanix.Unity.Scripts.Runtime.EventExecutors.Scheduler.ResultNames.ISchedulableEventScript.Message, Message);
			results.SetResult( Meldanix.Unity.Scripts.Runtime.EventExecutors.Scheduler.ResultNames.ISchedulableEventScript.Status, SchedulableStatus);
			results.SetResult( Meldanix.Unity.Scripts.Runtime.EventExecutors.Scheduler.ResultNames.ISchedulableEventScript.ItemsProcessed, ItemsProcessed);
		}

		protected override void BeforeExecuteEvent() {
			base.BeforeExecuteEvent();
			if (CancelProxy == null) {
				throw new InvalidParameterException(ParameterNames.ISchedulableEventScript.WasCancelledProxyObject);
			}
			this.EventArgs = new SchedulableEventArgs(CancelProxy);

		}

		protected override void ExecuteEvent() {
			base.ExecuteEvent();
			TypedEvent.OnExecute(Application, EventArgs);
		}

		protected override void AfterExecuteEvent() {
			base.AfterExecuteEvent();
			// EventArgs is null if BeforeExecuteEvent threw before building it; the results then
			// keep their defaults.
			if (EventArgs == null) return;

			var message = string.IsNullOrEmpty(EventArgs.Results.Message) ? "" : EventArgs.Results.Message;
			// A null message becomes empty. A message longer than 255 characters, for example one
			// of 300 characters, keeps only its first 255.
			Message = message.Length > 255 ? message.Substring(0, 255) : message;

			ItemsProcessed = EventArgs.Results.ItemsProcessed;
			// A null Status gives Unknown. Otherwise the internal status number is cast directly,
			// so 1 gives Success and 2 gives Error.
			SchedulableStatus = EventArgs.Results.Status == null ? SchedulabeScriptStatus.Unknown : (SchedulabeScriptStatus)EventArgs.Results.Status.InternalStatus;
			// Runs after truncation and only replaces an empty message on Error, so other statuses
			// may report an empty message.
			Message = ( SchedulableStatus == SchedulabeScriptStatus.Error && String.IsNullOrEmpty(Message) ) ? "An Unknown error occurred in the Unity Script" : Message;
		}
	}
}
