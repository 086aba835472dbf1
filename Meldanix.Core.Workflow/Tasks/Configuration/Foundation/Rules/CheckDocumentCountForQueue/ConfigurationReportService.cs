/*
 * Produces the report rows for the queue item-count rule: the queue name, the comparison operator,
 * the count, and a row describing what is counted. IDs stored in the configuration become display
 * names through base class helpers, with an empty string whenever a lookup returns null. The count
 * type selects which extra ID is resolved, after out-of-range values are clamped to the
 * assigned-to-user case.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckItemCountForQueue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentCountForQueue
{
	/// <summary>
	/// CheckDocumentCountForQueue Configuration Report Service.
	/// </summary>
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		/// <param name="taskTypeService">The ITaskTypeService.</param>
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ConfigurationReportServiceBase.GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs)"/> for documentation.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var settings = new List<ConfigReportSetting>();

			// The queue name is resolved from the stored QueueID; a queue that cannot be found
			// still gets a row, with an empty value.
			var queueRI = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.TaskConfigurationConstants.QueueID);
			settings.Add(new ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_QUEUE"),
				queueRI == null ? string.Empty : await queueRI.GetDisplayNameAsync()));

			//Operator
			settings.Add(GetConfigReportSettingForOperator(args.Configuration, TaskConfiguration.TaskConfigurationConstants.OperatorType));

			// The success flag is ignored, and the count is shown as whatever value the lookup
			// writes, converted with ToString.
			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DocumentCount, out long nDocumentCount);
			settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_ITEM_COUNT"), nDocumentCount.ToString()));

			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CountType, out long nCountType);
			WhatToCountEnum enCountType;
			// Values below All or above AssignedToKeywordType fall back to AssignedToUser, so a
			// stored count type outside that range is reported with the assignee row. The check
			// treats All and AssignedToKeywordType as the lowest and highest valid members.
			if (nCountType < (long)WhatToCountEnum.All ||
				nCountType > (long)WhatToCountEnum.AssignedToKeywordType)
				enCountType = WhatToCountEnum.AssignedToUser;
			else
				enCountType = (WhatToCountEnum)nCountType;
			switch (enCountType)
			{
				case WhatToCountEnum.All:
				{
					settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_COUNT_ITEMS"), Strings.GetString("STR_RC_ALL")));
					break;
				}
				case WhatToCountEnum.AssignedToUser:
				{
					string strValue = string.Empty;
					// A missing AssigneeID leaves strValue empty, so the row still appears, with
					// no value.
					if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.AssigneeID, out ItemID nAssignedToID))
					{
						// DatabaseID -1 is shown as the current-user label without any repository
						// lookup.
						if (nAssignedToID.DatabaseID == -1)
						{
							strValue = Strings.GetString("STR_RC_WF_CURRENT_USER_ANGLE_BRACKETS");
						}
						else
						{
							// Any other ID is looked up in the repository, and a null result gives
							// an empty value.
							var repositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.TaskConfigurationConstants.AssigneeID);
							strValue = repositoryItem != null ? await repositoryItem.GetDisplayNameAsync() : string.Empty;
						}
					}
					settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_COUNT_ITEMS"), strValue));
					break;
				}
				case WhatToCountEnum.AssignedToKeywordType:
				{
					// The keyword type is resolved the same way as the queue: it shows an empty
					// value when the item is not found.
					var repositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.TaskConfigurationConstants.KeywordTypeID);
					settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_COUNT_ITEMS"), repositoryItem != null ? await repositoryItem.GetDisplayNameAsync() : string.Empty));
					break;
				}
			}
			return settings;
		}

		#endregion Public Methods
	}
}
