/*
 * Creates a ShareBase profile from a name, default library ID, token, URL, webhook URL and flags.
 * The base class stores the created profile and serializes its data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands
{
	public class AddShareBaseProfileCommand : AddCommandBase<Items.ShareBaseProfile>
	{
		private long _defLibID;
		private long _flags;
		private string _name = string.Empty;
		private string _token = string.Empty;
		private string _url = string.Empty;
		private string _webhookURL = string.Empty;

		public AddShareBaseProfileCommand(
			string name,
			long libID,
			string token,
			string url,
			string webhookURL,
			long flags
		) : base(RepositoryCommandType.AddShareBaseProfile, true)
		{
			_name = name;
			_token = token;
			_url = url;
			// The constructor's libID parameter is stored as _defLibID. CreateAsync then receives
			// the values in the order name, library ID, token, URL, webhook URL, flags.
			_defLibID = libID;
			_webhookURL = webhookURL;
			_flags = flags;
		}

		protected override Task<Items.ShareBaseProfile> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.ShareBaseProfile.CreateAsync(repository, _name, _defLibID, _token, _url, _webhookURL, _flags, cancellation);
		}
	}
}
