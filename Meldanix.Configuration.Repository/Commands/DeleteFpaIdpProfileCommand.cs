using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="FpaIdpProfile"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteFpaIdpProfileCommand : DeleteCommandBase<Items.FpaIdpProfile>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="FpaIdpProfile"/>.
		/// </summary>
		/// <param name="fpaIdpProfile">The <see cref="FpaIdpProfile"/> to remove.</param>
		public DeleteFpaIdpProfileCommand(Items.FpaIdpProfile fpaIdpProfile)
			: base(RepositoryCommandType.DeleteFpaIdpProfile, string.Empty, fpaIdpProfile)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="FpaIdpProfile"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="FpaIdpProfile"/>.</param>
		/// <param name="fpaIdpProfile">The <see cref="FpaIdpProfile"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, FpaIdpProfile fpaIdpProfile, CancellationToken cancellation)
		{
			// The cancellation token is not passed on, so this delete cannot be cancelled once
			// started.
			return Items.FpaIdpProfile.DeleteAsync(fpaIdpProfile);
		}

		/// <summary>
		/// Serializes the <see cref="FpaIdpProfile"/> to remove into the command data.
		/// </summary>
		/// <param name="fpaIdpProfile">The <see cref="FpaIdpProfile"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.FpaIdpProfile fpaIdpProfile, CancellationToken cancellation)
		{
			// The profile object is added whole, since the empty property name leaves out a
			// separate ID.
			await command.AddDataObjectsAsync(fpaIdpProfile);
		}
		#endregion
	}
}
