using System.Collections.Generic;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval process configuration.
	/// </summary>
	public interface IApprovalProcessConfiguration
	{
		/// <summary>
		/// Gets the approval rules.
		/// </summary>
		/// <value>
		/// The approval rules.
		/// </value>
		ICoreObjectList<IApprovalRule> ApprovalRules { get; }
		/// <summary>
		/// Gets the ordered auto approval paths.
		/// </summary>
		/// <value>
		/// The ordered auto approval paths.
		/// </value>
		ICoreObjectList<IAutoApprovalPath> OrderedAutoApprovalPaths { get; }
		/// <summary>
		/// Gets the ordered approval paths.
		/// </summary>
		/// <value>
		/// The ordered approval paths.
		/// </value>
		ICoreObjectList<IApprovalPath> OrderedApprovalPaths { get; }
		/// <summary>
		/// Gets the approval rules.
		/// </summary>
		/// <param name="ruleType">Type of the rule.</param>
		/// <returns>An <see cref="ICoreObjectList{IApprovalRule}"/> of the rules in the process configuration.</returns>
		ICoreObjectList<IApprovalRule> GetApprovalRules(ApprovalRuleType ruleType);
		/// <summary>
		/// Gets the approval levels for path.
		/// </summary>
		/// <param name="pathID">The approval path identifier.</param>
		/// <returns></returns>
		ICoreObjectList<IApprovalLevel> GetApprovalLevelsForPath(long pathID);
		/// <summary>
		/// Gets the user rules for level.
		/// </summary>
		/// <param name="levelID">The approval level identifier.</param>
		/// <returns></returns>
		ICoreObjectList<IApprovalUserRule> GetUserRulesForLevel(long levelID);
		/// <summary>
		/// Gets the users for approval rule.
		/// </summary>
		/// <param name="ruleID">The rule identifier.</param>
		/// <returns></returns>
		List<IApprovalUser> GetUsersForApprovalRule(long ruleID);
		/// <summary>
		/// Gets the default users for level.
		/// </summary>
		/// <param name="levelID">The approval level identifier.</param>
		/// <returns></returns>
		List<IApprovalUser> GetDefaultUsersForApprovalLevel(long levelID);
		/// <summary>
		/// Tries the get approval path.
		/// </summary>
		/// <param name="pathID">The path identifier.</param>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		bool TryGetApprovalPath(long pathID, out IApprovalPath path);
		/// <summary>
		/// Tries the get approval rule.
		/// </summary>
		/// <param name="ruleID">The rule identifier.</param>
		/// <param name="rule">The rule.</param>
		/// <returns></returns>
		bool TryGetApprovalRule(long ruleID, out IApprovalRule rule);
	}
}
