using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a DeleteWFUserForm command.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteWFUserForm, "The delete WFUserForm command.")]
	public class DeleteWFUserFormCommand : DeleteCommandLifeCycleScopeBase<WFUserForm>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteWFUserFormCommand"/> class.
		/// </summary>
		/// <param name="userform">The user form to be deleted.</param>
		public DeleteWFUserFormCommand(WFUserForm userform)
			: base(RepositoryCommandType.DeleteWFUserForm, string.Empty, userform)
		{
		}

		/// <summary>
		/// Returns the lock item ID for this command
		/// </summary>
		public override Task<ItemID> GetItemLockIDAsync()
		{
			// A null lock ID means no item lock is taken for this command.
			return Task.FromResult<ItemID>(null);
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="context">The context.</param>
		/// <param name="userform">The user form to be deleted.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, WFUserForm userform, CancellationToken cancellation)
		{
			return WFUserForm.DeleteAsync(userform);
		}

		/// <summary>
		/// Serializes the command override.
		/// </summary>
		/// <param name="command">The repository command data.</param>
		/// <param name="userform">The user form to be deleted.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WFUserForm userform, CancellationToken cancellation)
		{
			await command.AddDataObjectsAsync(userform);
		}
	}
}
