using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="ContentComposerProfile"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteContentComposerProfileCommand : DeleteCommandBase<Items.ContentComposerProfile>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="ContentComposerProfile"/>.
		/// </summary>
		/// <param name="ccProfile">The <see cref="ContentComposerProfile"/> to remove.</param>
		public DeleteContentComposerProfileCommand(Items.ContentComposerProfile ccProfile)
			: base(RepositoryCommandType.DeleteContentComposerProfile, string.Empty, ccProfile)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="ContentComposerProfile"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="ContentComposerProfile"/>.</param>
		/// <param name="ccProfile">The <see cref="ContentComposerProfile"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, ContentComposerProfile ccProfile, CancellationToken cancellation)
		{
			// An empty ID property name means the item itself is serialized instead. The token is
			// not passed to DeleteAsync.
			return Items.ContentComposerProfile.DeleteAsync(ccProfile);
		}

		/// <summary>
		/// Serializes the <see cref="ContentComposerProfile"/> to remove into the command data.
		/// </summary>
		/// <param name="ccProfile">The <see cref="ContentComposerProfile"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.ContentComposerProfile ccProfile, CancellationToken cancellation)
		{
			// The whole profile travels as a data object, because no ID property is written for
			// this command.
			await command.AddDataObjectsAsync(ccProfile);
		}
		#endregion
	}
}
