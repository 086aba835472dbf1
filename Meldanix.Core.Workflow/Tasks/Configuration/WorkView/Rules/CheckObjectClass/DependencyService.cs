using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass
{
	/// <summary>
	/// Dependency identification for WorkView rule "Check Object Class".
	/// </summary>
	internal class DependencyService : WVDependencyServiceBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DependencyService"/> class.
		/// </summary>
		/// <param name="module">The configuration module.</param>
		public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Gets a collection of all dependent configuration item IDs of a given <see cref="ITaskConfiguration"/>.
		/// </summary>
		/// <param name="repository">Repository</param>
		/// <param name="configuration">The <see cref="ITaskConfiguration"/> instance.</param>
		/// <param name="cancellation">A <see cref="CancellationToken"/> that can stop the asynchronous operation.</param>
		/// <returns>The collection of dependent <see cref="ItemID"/> objects.</returns>
		public override Task<IEnumerable<ItemID>> GetDependenciesAsync(
			IRepository repository,
			ITaskConfiguration configuration,
			CancellationToken cancellation)
		{
			// Only the application and class are tracked; the property name is reported through
			// GetPropertyNames.
			List<ItemID> dependencies = new List<ItemID>();
			ItemID itemID = null;

			// Applicaton
			itemID = getApplicationID(configuration);
			if (itemID != null)
			{
				dependencies.Add(itemID);
			}

			// Class
			itemID = getClassID(configuration);
			if (itemID != null)
			{
				dependencies.Add(itemID);
			}

			// The list is built synchronously, so the token is never observed.
			return Task.FromResult<IEnumerable<ItemID>>(dependencies);
		}

		/// <summary>
		/// Gets the names of the properties used by the configuration.
		/// </summary>
		/// <param name="configuration">The <see cref="ITaskConfiguration"/> instance.</param>
		/// <returns>The property names.</returns>
		public override System.Collections.Generic.IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string PropertyName;
			// A blank or whitespace name gives an empty sequence.
			if (configuration.TryGetValue("PropertyName", out PropertyName) && !string.IsNullOrWhiteSpace(PropertyName))
			{
				yield return PropertyName;
			}
		}
	}
}
