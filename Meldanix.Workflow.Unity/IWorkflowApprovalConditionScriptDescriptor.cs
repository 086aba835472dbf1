using Meldanix.Logging;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Unity
{
	/// <summary>
	/// Interface for the legacy script descriptor.
	/// </summary>
	public interface IWorkflowApprovalConditionScriptDescriptor : System.IDisposable
	{
		/// <summary>
		/// Gets the condition result.
		/// </summary>
		/// <value>
		/// The condition result.
		/// </value>
		bool ConditionResult { get; }
		/// <summary>
		/// Gets or sets the legacy process session properties.
		/// </summary>
		/// <value>
		/// The session properties.
		/// </value>
		UnityScriptPropertyBag SessionPropertyBag { get; set; }
		/// <summary>
		/// Gets or sets the legacy process scoped properties.
		/// </summary>
		/// <value>
		/// The scoped properties.
		/// </value>
		UnityScriptPropertyBag ScopedPropertyBag { get; set; }
		/// <summary>
		/// Gets or sets the work item.
		/// </summary>
		/// <value>
		/// The work item.
		/// </value>
		IWorkItem WorkItem { get; set; }
		/// <summary>
		/// Gets or sets the queue.
		/// </summary>
		/// <value>
		/// The queue.
		/// </value>
		IQueue Queue { get; set; }
	}
}
