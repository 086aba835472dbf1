/*
 * Remaps configuration IDs when transition-item tasks are imported.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.TransitionItem
{
	internal class ImportExportService : ImportExportServiceBase
	{
		public ImportExportService(ConfigurationModule module) : base(module) { }

		/// <summary>
		/// Only the LifeCycleID field is handed to UpdateConfiguration with the import mappings.
		/// This method passes no queue ID field to it.
		/// </summary>
		public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
		{
			UpdateConfiguration(configuration: configuration, mappings: mappings, updatedConfiguration: updatedConfiguration,
				configId: TaskConfiguration.LifeCycleID_FieldName);
		}
	}
}
