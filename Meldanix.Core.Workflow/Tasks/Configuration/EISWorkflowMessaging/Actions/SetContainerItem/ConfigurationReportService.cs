/*
 * Builds the configuration report rows for the set-container-item action: one name row when the
 * item is chosen by name, and no rows otherwise.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem;
using Meldanix.Workflow.Tasks;
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructors
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}
		#endregion

		#region Overridden Methods
		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			List<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting> retValue = new List<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>();
			long value = 0;

			// The result of TryGetValue is not checked; a missing key leaves value at 0, which is
			// then compared with ItemByName in the same way as a stored value.
			args.Configuration.TryGetValue(Common.SetContainerItemType, out value);
			if (value == (long)ContainerItemType.ItemByName)
			{
				// The row is added only when the name key exists, so ItemByName with no stored
				// name gives an empty list.
				if (args.Configuration.TryGetValue(Common.ContainerItemName, out string itemName))
				{
					retValue.Add(new ConfigReportSettingNameValuePair(Common.ContainerItemName, itemName));
				}
			}
			return retValue;
		}
		#endregion
	}
}
