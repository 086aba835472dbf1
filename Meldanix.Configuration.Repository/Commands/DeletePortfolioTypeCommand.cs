using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="Items.PortfolioType" /> from the <see cref="Repository" />
	/// </summary>
	public class DeletePortfolioTypeCommand : DeleteCommandBase<Items.PortfolioType>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="Items.PortfolioType" />
		/// </summary>
		/// <param name="portfolioType">The <see cref="Items.PortfolioType" /> to remove</param>
		public DeletePortfolioTypeCommand(PortfolioType portfolioType)
			: base(RepositoryCommandType.DeletePortfolioType, "PortfolioTypeID", portfolioType)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="Items.PortfolioType" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="Items.PortfolioType" />.</param>
		/// <param name="portfolioType">The <see cref="Items.PortfolioType" /> to delete</param>
		/// <param name="cancellation">Cancellation token</param>
		protected override Task ExecuteOverrideAsync(Repository repository, PortfolioType portfolioType, CancellationToken cancellation)
		{
			// The ID is serialized as PortfolioTypeID; the token is not passed to DeleteAsync.
			return Items.PortfolioType.DeleteAsync(portfolioType);
		}
		#endregion
	}
}
