using System.Collections.Generic;
using Meldanix.Logging;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Unity
{
	/// <summary>
	/// Interface for the approval user rule legacy script descriptor.
	/// </summary>
	public interface IWorkflowApprovalRoleMemberScriptDescriptor : System.IDisposable
	{
		/// <summary>
		/// Gets the approval user rule user IDs.
		/// </summary>
		/// <value>
		/// The IDs.
		/// </value>
		IEnumerable<long> MemberIDs { get; }
		/// <summary>
		/// Gets or sets the legacy process session properties.
		/// </summary>
		/// <value>
		/// The session properties.
		/// </value>
		UnityScriptPropertyBag SessionPropertyBag { get; set; }
		/// <summary>
		/// Gets or sets the scoped properties.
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
	}
}
