using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.SMS;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to remove the given <see cref="SmsProfile"/> from the <see cref="Repository" />.
	/// </summary>
	public class DeleteSmsProfileCommand : DeleteCommandBase<Items.SMS.SmsProfile>
	{
		#region Constructor
		/// <summary>
		/// Create a command to remove the given <see cref="SmsProfile"/>.
		/// </summary>
		/// <param name="smsProfile">The <see cref="SmsProfile"/> to remove.</param>
		public DeleteSmsProfileCommand(Items.SMS.SmsProfile smsProfile)
			: base(RepositoryCommandType.DeleteSmsProfile, string.Empty, smsProfile)
		{

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Executes this command to remove the <see cref="SmsProfile"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> from which to remove the <see cref="SmsProfile"/>.</param>
		/// <param name="repositoryItem">The <see cref="SmsProfile"/> to delete.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override Task ExecuteOverrideAsync(Repository repository, Items.SMS.SmsProfile repositoryItem, CancellationToken cancellation)
		{
			// The token is not passed to DeleteAsync, so this delete cannot be cancelled here.
			return Items.SMS.SmsProfile.DeleteAsync(repositoryItem);
		}

		/// <summary>
		/// Serializes the <see cref="SmsProfile"/> to remove into the command data.
		/// </summary>
		/// <param name="smsProfile">The <see cref="SmsProfile"/> to remove.</param>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, Items.SMS.SmsProfile smsProfile, CancellationToken cancellation)
		{
			// The profile object is sent whole, since the empty property name leaves out an ID
			// property.
			await command.AddDataObjectsAsync(smsProfile);
		}
		#endregion
	}
}
