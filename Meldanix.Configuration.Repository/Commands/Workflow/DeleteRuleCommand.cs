using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a command to delete a rule.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteRule, "The DeleteRule command.")]
	public class DeleteRuleCommand : DeleteCommandLifeCycleScopeBase<WFRule>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteRuleCommand"/> class.
		/// </summary>
		/// <param name="rule">The rule to be deleted.</param>
		public DeleteRuleCommand(WFRule rule)
			: base(RepositoryCommandType.DeleteRule, "RuleID", rule)
		{
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="context">The context.</param>
		/// <param name="rule">The rule to be deleted.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, WFRule rule,
			CancellationToken cancellation)
		{
			// Rules are removed through the general task deletion path, the same one used for task
			// lists.
			return WFTaskList.DeleteTaskAsync(rule, cancellation);
		}
	}
}
