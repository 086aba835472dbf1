/*
 * Creates an SMS profile from a name, server URL, account number, sender phone number and flags
 * via SmsProfile.CreateAsync. The base class stores the created profile as CreatedItem and
 * serializes its data objects.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands
{
	public class AddSmsProfileCommand : AddCommandBase<Items.SMS.SmsProfile>
	{
		private long _smsAcctNum;
		private long _flags;
		private string _name = string.Empty;
		private string _serverUrl = string.Empty;
		private string _fromPhoneNumber = string.Empty;

		public AddSmsProfileCommand(
			string name,
			string serverUrl,
			long smsAcctNum,
			string fromPhoneNumber,
			long flags
		)
			: base(RepositoryCommandType.AddSmsProfile, true)
		{
			_name = name;
			_serverUrl = serverUrl;
			_smsAcctNum = smsAcctNum;
			_fromPhoneNumber = fromPhoneNumber;
			_flags = flags;
		}

		protected override Task<Items.SMS.SmsProfile> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// Arguments pass straight through in constructor order, with no validation at this
			// level.
			return Items.SMS.SmsProfile.CreateAsync(repository, _name, _serverUrl, _smsAcctNum, _fromPhoneNumber, _flags, cancellation);
		}
	}
}
