using Meldanix.Keywords;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval rule condition.
	/// </summary>
	public interface IApprovalRuleCondition : ICoreObjectIndexedById
	{
		/// <summary>
		/// Gets the parent condition id.
		/// </summary>
		/// <value>
		/// The parent condition id.
		/// </value>
		long ParentConditionID { get; }
		/// <summary>
		/// Gets the sequence.
		/// </summary>
		/// <value>
		/// The sequence.
		/// </value>
		long Sequence { get; }
		/// <summary>
		/// Gets the type of the condition.
		/// </summary>
		/// <value>
		/// The type of the condition.
		/// </value>
		ApprovalConditionType ConditionType { get; }
		/// <summary>
		/// Gets the approval rule id.
		/// </summary>
		/// <value>
		/// The approval rule id.
		/// </value>
		long ApprovalRuleID { get; }
		/// <summary>
		/// Evaluates the specified session.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="rule">The rule.</param>
		/// <param name="approvalQueue">The approval work handler.</param>
		/// <param name="scopedPropertyBag"></param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		ConditionEvalResult Evaluate(
									 ISession session,
									 IApprovalRule rule,
									 IApprovalQueue approvalQueue,
									 IPropertyBag scopedPropertyBag,
									 IWorkItem content);
		/// <summary>
		/// Gets the child conditions.
		/// </summary>
		/// <param name="rule">Approval rule.</param>
		/// <returns></returns>
		ICoreObjectList<IApprovalRuleCondition> GetChildConditions(IApprovalRule rule);

		/// <summary>
		/// Returns the condition's configured settings so that Evaluate and editors read them the
		/// same way. Conditions form a tree through ParentConditionID, and GetChildConditions is
		/// evaluated in Sequence order. A rule is met only when the tree of conditions under it
		/// evaluates to a passing ConditionEvalResult.
		/// </summary>
		IConfigurationProperties GetProperties();
	}
}
