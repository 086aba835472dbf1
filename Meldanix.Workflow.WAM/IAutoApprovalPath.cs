using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an auto approval path.
	/// </summary>
	public interface IAutoApprovalPath : ICoreObjectIndexedById
	{
		/// <summary>
		/// Gets the approval rule id.
		/// </summary>
		/// <value>
		/// The approval rule id.
		/// </value>
		long ApprovalRuleID { get; }
		/// <summary>
		/// Gets the approval process id.
		/// </summary>
		/// <value>
		/// The approval process id.
		/// </value>
		long ApprovalProcessID { get; }
		/// <summary>
		/// Gets the sequence.
		/// </summary>
		/// <value>
		/// The sequence.
		/// </value>
		long Sequence { get; }
	}
}
