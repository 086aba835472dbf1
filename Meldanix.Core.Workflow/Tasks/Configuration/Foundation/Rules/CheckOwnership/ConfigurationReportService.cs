/*
 * Builds three report rows for the ownership check rule: lifecycle, queue and owning user.
 * Lifecycle and queue IDs are resolved to display names, and either row gets an empty name when
 * its item does not resolve. The user row is added in every case, with an empty value when UserID
 * is absent or the user cannot be found.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckOwnership
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var list = new List<ConfigReportSetting>();
			RepositoryItem lifecycle = await base.GetRepositoryItemFromConfigItemIDAsync(args, "LifeCycleID");
			string name;
			List<ConfigReportSetting> nameValueList = list;
			string text = Strings.GetString("STR_OWNED_IN_LIFECYCLE");
			if (lifecycle != null)
			{
				name = await lifecycle.GetDisplayNameAsync();
			}
			else
			{
				name = string.Empty;
			}
			nameValueList.Add(new ConfigReportSettingNameValuePair(text, name));
			RepositoryItem queue = await base.GetRepositoryItemFromConfigItemIDAsync(args, "QueueID");
			List<ConfigReportSetting> nameValueList2 = list;
			text = Strings.GetString("STR_RC_QUEUE");
			if (queue != null)
			{
				name = await queue.GetDisplayNameAsync();
			}
			else
			{
				name = string.Empty;
			}
			nameValueList2.Add(new ConfigReportSettingNameValuePair(text, name));
			// userName stays empty when no UserID is stored, yet the user row below is still
			// added.
			string userName = string.Empty;
			if (args.Configuration.TryGetValue("UserID", out ItemID userID))
			{
				// Saved IDs with database ID 0 or -1 are special values shown with the any and
				// current-user texts. They are never looked up in the repository.
				if (userID.IsSaved && userID.DatabaseID == 0)
				{
					userName = Strings.GetString("STR_RC_ANY");
				}
				else if (userID.IsSaved && userID.DatabaseID == -1)
				{
					userName = Strings.GetString("STR_RC_WF_CURRENT_USER_ANGLE_BRACKETS");
				}
				else
				{
					// Any other ID is fetched from the repository, and if it does not resolve the
					// user row stays blank.
					RepositoryItem user = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(userID);
					if (user != null)
					{
						userName = await user.GetDisplayNameAsync();
					}
				}
			}
			list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_BY_USER"), userName));
			return list;
		}
	}
}
