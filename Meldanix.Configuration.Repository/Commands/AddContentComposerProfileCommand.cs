/*
 * Creates a Content Composer profile from a name, URL and flags value held until execution. The
 * base class records the returned profile as CreatedItem and serializes its data objects, since
 * true is passed for that setting.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	/// <summary>
	///     Command for adding new Content Composer profiles.
	/// </summary>
	public class AddContentComposerProfileCommand : AddCommandBase<Items.ContentComposerProfile> {
		private string _name;
		private string _url;
		private long _flags;

		public AddContentComposerProfileCommand(string name,
			string url,
			long flags)
			: base(RepositoryCommandType.AddDocRenderProfile, true)
		{
			_name = name;
			_url = url;
			_flags = flags;
		}

		protected override Task<Items.ContentComposerProfile> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Items.ContentComposerProfile.CreateAsync(repository, _name, _url, _flags, cancellation);
		}
	}
}
