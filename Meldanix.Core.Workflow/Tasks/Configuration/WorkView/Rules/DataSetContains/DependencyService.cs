using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
	/// <summary>
	/// Dependency identification for WorkView rule "Data Set Contains".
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
			// Entries are added in a fixed order: application, class, data set, then each
			// attribute in the address.
			List<ItemID> dependencies = new List<ItemID>();
			ItemID itemID = null;

			// Applicaton
			itemID = getApplicationID(configuration);
			// Null means the configuration has no application, so nothing is added for it.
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

			// Data Set ID
			itemID = getItemIDByPropertyName(configuration, "DataSetID");
			// Null means no data set is configured, so nothing is added for it.
			if (itemID != null)
			{
				dependencies.Add(itemID);
			}

			// Data Address Attribute
			foreach (long attributeID in getDataAddressComponentsFromProperty(configuration, "AttributeAddress"))
			{
				dependencies.Add(new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.Attribute, attributeID));
			}

			// All work is synchronous, so the list is wrapped in a finished task and the token is
			// not checked.
			return Task.FromResult<IEnumerable<ItemID>>(dependencies);
		}

		/// <summary>
		/// Gets the names of the properties used by the configuration.
		/// </summary>
		/// <param name="configuration">The <see cref="ITaskConfiguration"/> instance.</param>
		/// <returns>The property names.</returns>
		public override System.Collections.Generic.IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string propertyName;
			// Only the "PropertyValue" entry is reported, and blank or whitespace names are
			// skipped, so the sequence may be empty.
			if (configuration.TryGetValue("PropertyValue", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
		}
	}
}
