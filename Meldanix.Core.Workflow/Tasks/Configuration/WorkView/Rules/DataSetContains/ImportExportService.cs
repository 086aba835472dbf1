using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
	/// <summary>
	/// Import/Export service for WorkView rule "Data Set Contains".
	/// </summary>
	internal class ImportExportService : WVImportExportServiceBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportExportService"/> class.
		/// </summary>
		/// <param name="module">The configuration module.</param>
		public ImportExportService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Gets <paramref name="configuration">configuration's</paramref> additional items
		/// for export.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source the configuration was found in. This can be
		/// referenced by the <see cref="ics:ItemIDExtensions.DataSource">DataSource</see> property of the
		/// <see cref="ItemID">ItemIDs</see>.</param>
		/// <param name="configuration">The configuration being exported.</param>
		/// <returns>
		/// The possibly empty collection of additional <see cref="ItemID"/>s.
		/// </returns>
		public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
		{
			string dataAddress;
			// The attributes named in the dotted address go out with the export so the address can
			// be resolved in the target.
			if (configuration.TryGetValue("AttributeAddress", out dataAddress))
			{
				return GetWVAttributesFromDottedStringNotation(dataAddress);
			}

			// With no address there is nothing extra to export, and an empty array is returned.
			return new ItemID[0];
		}

		/// <summary>
		/// Gets an updated configuration.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source/repository configuration is being submitted to.
		/// References to this data source must use <see cref="global::System.String.Empty"/>.</param>
		/// <param name="mappings">The ID mappings.</param>
		/// <param name="configuration">The configuration being submitted.</param>
		/// <param name="updatedConfiguration">The updated configuration.</param>
		/// <remarks>
		/// This method is called right before a configuration is submitted to a target data source.
		/// </remarks>
		public override void GetUpdatedConfiguration(
			string dataSourceName,
			IDictionary<Meldanix.Common.Core.Workflow.Tasks.Services.ImportId, long> mappings,
			ITaskConfiguration configuration,
			ITaskConfiguration updatedConfiguration)
		{
			string dataAddress;
			// Only the address holds repository IDs that need remapping here; when it is absent,
			// the updated configuration is left untouched.
			if (configuration.TryGetValue("AttributeAddress", out dataAddress))
			{
				// Each attribute ID in the dotted string is replaced through the import mappings,
				// keeping the order of the segments.
				string updatedValue = UpdateWVAttributeDottedNotationString(mappings, dataAddress);
				updatedConfiguration.Set("AttributeAddress", updatedValue);
			}
		}
	}
}
