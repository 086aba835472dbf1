/*
 * Creates a portfolio relation with a name and source and destination work item types. The base
 * class stores the created relation and serializes its data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddPortfolioRelationCommand : AddCommandBase<Items.PortfolioRelation> {
		private readonly string _name;
		private readonly WorkItemType _sourceContentType;
		private readonly WorkItemType _destContentType;

		public AddPortfolioRelationCommand(string name, WorkItemType sourceContentType, WorkItemType destContentType)
			: base(RepositoryCommandType.AddPortfolioRelation, true)
		{
			_name = name;
			_sourceContentType = sourceContentType;
			_destContentType = destContentType;
		}

		protected override Task<Items.PortfolioRelation> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// This command always passes null for CreateAsync's fifth argument.
			return Items.PortfolioRelation.CreateAsync(repository, _name, _sourceContentType, _destContentType, null, cancellation);
		}
	}
}
