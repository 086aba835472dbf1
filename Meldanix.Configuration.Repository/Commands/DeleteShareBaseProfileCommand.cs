using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="ShareBaseProfile"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteShareBaseProfileCommand : DeleteCommandBase<Items.ShareBaseProfile>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="ShareBaseProfile"/>.
		/// </summary>
		/// <param name="sbProfile">The <see cref="ShareBaseProfile"/> to remove.</param>
		public DeleteShareBaseProfileCommand(Items.ShareBaseProfile sbProfile)
			: base(RepositoryCommandType.DeleteShareBaseProfile, string.Empty, sbProfile)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="ShareBaseProfile"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="ShareBaseProfile"/>.</param>
		/// <param name="sbProfile">The <see cref="ShareBaseProfile"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, Items.ShareBaseProfile sbProfile, CancellationToken cancellation)
		{
			// The token is not passed to DeleteAsync, so this delete cannot be cancelled here.
			return Items.ShareBaseProfile.DeleteAsync(sbProfile);
		}

		/// <summary>
		/// Serializes the <see cref="ShareBaseProfile"/> to remove into the command data.
		/// </summary>
		/// <param name="sbProfile">The <see cref="ShareBaseProfile"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.ShareBaseProfile sbProfile, CancellationToken cancellation)
		{
			// The profile object is sent whole, since no ID property is written for this command.
			await command.AddDataObjectsAsync(sbProfile);
		}
		#endregion
	}
}
