/*
 * Creates an SAP content server from a name alone via SAPContentServer.CreateAsync. The base class
 * keeps the created server as CreatedItem, reports it and its parents as dirty, and serializes its
 * data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	/// <summary>
	/// Command for adding SAP Content Servers
	/// </summary>
  public class AddSAPContentServerCommand : AddCommandBase<Items.SAPContentServer> {
		private string _name = string.Empty;

		public AddSAPContentServerCommand(string name)
			: base(RepositoryCommandType.AddSAPContentServer, true)
		{
			_name = name;
		}

		protected override Task<Items.SAPContentServer> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.SAPContentServer.CreateAsync(repository, _name, cancellation);
		}
	}
}
