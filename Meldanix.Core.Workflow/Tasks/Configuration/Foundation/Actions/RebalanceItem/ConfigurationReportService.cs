/*
 * Builds the report for the rebalance-item action from its QueueID setting, showing the queue and,
 * where one is found, its lifecycle. A QueueID whose DatabaseID is 0, as with the CurrentQueueID
 * default, is shown with placeholder labels and is not looked up. Any other ID is resolved to a
 * WFQueue and then to that queue's lifecycle. Whether a lifecycle name was obtained decides
 * between a one-row and a two-row layout.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RebalanceItem
{
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.Repository.ConfigReport;
	using Meldanix.Common.Core.Workflow;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Configuration.Repository.ConfigReport;
	using Meldanix.Configuration.Repository.Items;
	using Meldanix.Localization;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Both names start as empty strings. A missing key, an unresolvable queue or a queue
		/// without a lifecycle therefore falls through with blanks instead of failing.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();

			string lifeCycleName = string.Empty;
			string queueName = string.Empty;

			if (args.Configuration.TryGetValue("QueueID", out ItemID queueConfigItemId))
			{
				// Only DatabaseID is tested here, so any ItemID with DatabaseID 0 is shown as the
				// current queue. Validation, by contrast, compares the whole ItemID against
				// Service.CurrentQueueID.
				if (queueConfigItemId.DatabaseID == 0)
				{
					lifeCycleName = Strings.GetString("STR_RC_WF_MODELER_ALL_ANGLE_BRACKETS");
					queueName = Strings.GetString("STR_RC_CURRENT_QUEUE_ANGLE_BRACKETS");
				}
				else
				{
					WFQueue wfQueue = await this.GetRepositoryItemFromConfigItemIDAsync<WFQueue>(args, "QueueID");
					if (wfQueue != null)
					{
						queueName = await wfQueue.GetDisplayNameAsync();
						WFLifeCycle wfLifeCycle = await wfQueue.GetLifeCycleAsync();
						if (wfLifeCycle != null)
						{
							lifeCycleName = await wfLifeCycle.GetDisplayNameAsync();
						}
					}
				}
			}

			// Layout examples: the default QueueID gives two rows, a lifecycle placeholder and
			// then a queue placeholder. A resolved queue without a lifecycle gives one queue row.
			// A missing key gives one queue row with an empty value. A lifecycle name that is only
			// whitespace counts as missing.
			if (string.IsNullOrWhiteSpace(lifeCycleName))
			{
				settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LOADBALANCINGQUEUE"), queueName));
			}
			else
			{
				settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LIFECYCLE"), lifeCycleName));
				settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LOADBALANCINGQUEUE"), queueName));
			}

			return settingItems;
		}
	}
}
