using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to add a <see cref="WebServiceInfo" /> to the <see cref="Repository" />
	/// </summary>
	public class AddWebServiceInfoCommand : AddCommandBase<WebServiceInfo>
	{
		/// <summary>
		/// The name is stored without a null or empty check; WebServiceInfo.CreateAsync receives it
		/// as given.
		/// </summary>
		private string _name;

		/// <summary>
		/// Adds a <see cref="WebServiceInfo" /> with the given name to the <see cref="Repository" />.
		/// </summary>
		/// <param name="name">The name of the <see cref="WebServiceInfo" /> to add.</param>
		public AddWebServiceInfoCommand(string name)
		  : base(RepositoryCommandType.AddWebServiceInfo, true)
		{
			_name = name;
		}

		#region Implementation
		/// <summary>
		/// Executes this command to add the <see cref="WebServiceInfo" /> to the
		/// <see cref="Repository" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> to which to add the <see cref="WebServiceInfo" />.</param>
		/// <param name="context">The execution context that can be used to store additional data.</param>
		/// <param name="cancellation">The cancellation that can be used to cancel the operation.</param>
		/// <returns>The added item.</returns>
		protected override Task<WebServiceInfo> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
		{
			// Each execution creates a new WebServiceInfo with this name. The context argument is
			// not used here.
			return WebServiceInfo.CreateAsync(repository, _name, cancellation);
		}
		#endregion
	}
}
