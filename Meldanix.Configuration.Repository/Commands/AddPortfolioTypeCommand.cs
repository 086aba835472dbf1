/*
 * Creates a portfolio type from a name and a source work item type through
 * PortfolioType.CreateAsync. The base class keeps the created type as CreatedItem and serializes
 * its data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddPortfolioTypeCommand : AddCommandBase<Items.PortfolioType> {
		private readonly string _name;
		private readonly WorkItemType _sourceContentType;

		public AddPortfolioTypeCommand(string name, WorkItemType sourceContentType)
			: base(RepositoryCommandType.AddPortfolioType, true)
		{
			_name = name;
			_sourceContentType = sourceContentType;
		}

		protected override Task<Items.PortfolioType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.PortfolioType.CreateAsync(repository, _name, _sourceContentType, cancellation);
		}
	}
}
