using Meldanix.Workflow.Services;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval rule.
	/// </summary>
	public interface IApprovalRule : ICoreObjectIndexedById, ICoreObjectIndexedByName
	{
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		string Description { get; }
		/// <summary>
		/// Gets the approval process id.
		/// </summary>
		/// <value>
		/// The approval process id.
		/// </value>
		long ApprovalProcessID { get; }
		/// <summary>
		/// Gets the type of the approval rule.
		/// </summary>
		/// <value>
		/// The type of the approval rule.
		/// </value>
		ApprovalRuleType ApprovalRuleType { get; }
		/// <summary>
		/// Updates the specified session.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="name">The name.</param>
		/// <param name="description">The description.</param>
		/// <param name="deleteConditions">if set to <c>true</c> [delete conditions].</param>
		void Update(ISession session, string name, string description, bool deleteConditions);
		/// <summary>
		/// Gets the conditions.
		/// </summary>
		/// <returns></returns>
		ICoreObjectList<IApprovalRuleCondition> GetConditions();
		/// <summary>
		/// Evaluates the specified session.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="approvalQueue">The approval work handler.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		bool Evaluate(ISession session, IApprovalQueue approvalQueue,
			IWorkItem content);
	}
}
