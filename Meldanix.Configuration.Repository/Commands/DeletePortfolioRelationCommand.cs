using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="Items.PortfolioRelation" /> from the <see cref="Repository" />
	/// </summary>
	public class DeletePortfolioRelationCommand : DeleteCommandBase<Items.PortfolioRelation>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="Items.PortfolioRelation" />
		/// </summary>
		/// <param name="relation">The <see cref="Items.PortfolioRelation" /> to remove</param>
		public DeletePortfolioRelationCommand(PortfolioRelation relation)
			: base(RepositoryCommandType.DeletePortfolioRelation, "RelationID", relation)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="Items.PortfolioRelation" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="Items.PortfolioRelation" />.</param>
		/// <param name="relation">The <see cref="Items.PortfolioRelation" /> to delete</param>
		/// <param name="cancellation">Cancellation token</param>
		protected override Task ExecuteOverrideAsync(Repository repository, PortfolioRelation relation, CancellationToken cancellation)
		{
			// The ID is serialized as RelationID; the token is not passed to DeleteAsync.
			return Items.PortfolioRelation.DeleteAsync(relation);
		}
		#endregion
	}
}
