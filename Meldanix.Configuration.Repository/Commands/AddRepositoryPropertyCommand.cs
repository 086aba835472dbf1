/*
 * Creates a workflow repository value from a name, value and description via
 * WFRepositoryValue.CreateAsync. The base class keeps the result as CreatedItem and serializes its
 * data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands
{
	public class AddRepositoryPropertyCommand : AddCommandBase<Items.Workflow.WFRepositoryValue>
	{
		/// <summary>
		/// The constructor overwrites these empty-string initializers, including with null if null
		/// is passed in.
		/// </summary>
		private string _name= string.Empty;
		private string _value = string.Empty;
		private string _description = string.Empty;

		public AddRepositoryPropertyCommand(string name, string value, string description)
			: base(RepositoryCommandType.AddRepositoryProperty, true)
		{
			_name = name;
			_value = value;
			_description = description;
		}

		protected override Task<Items.Workflow.WFRepositoryValue> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.Workflow.WFRepositoryValue.CreateAsync(repository, _name, _value, _description, cancellation);
		}
	}
}
