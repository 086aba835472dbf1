using System.Collections.Generic;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval path.
	/// </summary>
	public interface IApprovalPath : ICoreObjectIndexedById
	{
		/// <summary>
		/// Gets the approval process id.
		/// </summary>
		/// <value>
		/// The approval process id.
		/// </value>
		long ApprovalProcessID { get; }
		/// <summary>
		/// Gets the approval rule id.
		/// </summary>
		/// <value>
		/// The approval rule id.
		/// </value>
		long ApprovalRuleID { get; }
		/// <summary>
		/// Gets the sequence.
		/// </summary>
		/// <value>
		/// The sequence.
		/// </value>
		long Sequence { get; }
		/// <summary>
		/// Gets the ordered approval levels.
		/// </summary>
		/// <value>
		/// The ordered approval levels.
		/// </value>
		ICoreObjectList<IApprovalLevel> OrderedApprovalLevels { get; }

		/// <summary>
		/// Creates a new approval level
		/// </summary>
		/// <param name="session"></param>
		/// <param name="rule"></param>
		/// <returns></returns>
		IApprovalLevel CreateLevel(ISession session, IApprovalRule rule);
		/// <summary>
		/// Deletes the level.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="level">The level.</param>
		void DeleteLevel(ISession session, IApprovalLevel level);
		/// <summary>
		/// Sets the level sequence.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="levelIdOrder">The level identifier order.</param>
		void SetLevelSequence(ISession session, IEnumerable<long> levelIdOrder);
		/// <summary>
		/// Tries the get approval level.
		/// </summary>
		/// <param name="levelID">The level identifier.</param>
		/// <param name="level">The level.</param>
		/// <returns></returns>
		bool TryGetApprovalLevel(long levelID, out IApprovalLevel level);
	}
}
