/*
 * Creates a role with the given name through Role.CreateAsync. The base class stores the new role
 * as CreatedItem and serializes its data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddRoleCommand : AddCommandBase<Items.Role> {
		private string _name = string.Empty;

		public AddRoleCommand(string name)
			: base(RepositoryCommandType.AddDocSecRole, true)
		{
			_name = name;
		}

		protected override Task<Items.Role> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.Role.CreateAsync(repository, _name, cancellation);
		}
	}
}
