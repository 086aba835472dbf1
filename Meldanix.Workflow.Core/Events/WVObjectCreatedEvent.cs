using Meldanix.Common.Core.Workflow;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Events
{
	/// <summary>
	/// Represents the ObjectCreated event.
	/// </summary>
	public class WVObjectCreatedEvent : IWorkflowEventOriginator
	{
		/// <summary>
		/// Constructor for the <see cref="WVObjectCreatedEvent"/> class
		/// </summary>
		public WVObjectCreatedEvent() { }

		/// <summary>
		/// Gets the WorkflowEventSource.
		/// </summary>
		public WorkflowEventSource WorkflowEventSource => WorkflowEventSource.eApplication;

		/// <summary>
		/// Gets the WorkflowEventCategory.
		/// </summary>
		public long WorkflowEventCategory => 1;

		/// <summary>
		/// Gets the callback to set the event properties.
		/// </summary>
		public TryGetWorkflowEventProperties Callback
			=> new TryGetWorkflowEventProperties(setOnCreateObjectEventProperties);

		/// <summary>
		/// Accepts any event id and property bag and always reports success without adding
		/// properties, so this event carries no extra properties.
		/// </summary>
		private bool setOnCreateObjectEventProperties(long eventid, PropertyBag props)
		{
			// These calls only mark the parameters as used; nothing here is checked.
			Guard.DoNotVerify<long>(eventid);
			Guard.DoNotVerify<PropertyBag>(props);
			return true;
		}
	}
}
