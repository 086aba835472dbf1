/*
 * Builds the report for the rebalance-queue action from its QueueID setting. A DatabaseID of 0,
 * the CurrentQueueID default, produces placeholder lifecycle and queue labels without any lookup.
 * Any other ID is resolved to a WFQueue, whose display name and lifecycle name fill the rows. One
 * row or two are emitted depending on whether a non-blank lifecycle name was obtained.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RebalanceQueue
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
		/// Every path leaves both names as strings, empty unless filled. A missing key, a queue
		/// that cannot be resolved, or a queue without a lifecycle all produce blank values rather
		/// than errors.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();

			string lifeCycleName = string.Empty;
			string queueName = string.Empty;

			if (args.Configuration.TryGetValue("QueueID", out ItemID queueConfigItemId))
			{
				// Only DatabaseID is compared here, whereas validation compares the full ItemID
				// with Service.CurrentQueueID. Any ID with DatabaseID 0 is therefore labelled as
				// the current queue in the report.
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

			// Examples: the default gives a lifecycle placeholder row followed by a queue
			// placeholder row. A queue with no lifecycle gives a single queue row. An absent
			// QueueID gives a single queue row with an empty value.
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
