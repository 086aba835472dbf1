/*
 * Builds the create-batch report rows: the default size, the maximum size, and the queue that
 * batches transit to after being added, in that order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateBatch
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var settings = new List<ConfigReportSetting>();

			long defSizeInt = 0;
			// The TryGetValue result is not checked, so whatever value it leaves in the out
			// variable is reported. MaxSize below is read the same way.
			args.Configuration.TryGetValue("DefSize", out defSizeInt);
			settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DEFAULTSIZE"), defSizeInt.ToString()));

			long maxSize = 0;
			args.Configuration.TryGetValue("MaxSize", out maxSize);
			settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_MAXSIZE"), maxSize.ToString()));

			args.Configuration.TryGetValue("Queue", out ItemID queueID);
			// The row is built from the queue's ItemID and the concrete repository rather than
			// from a plain string. Here too the TryGetValue result is not checked.
			settings.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_AFTERADDTOBATCH_TRANSITTO"), (Meldanix.Configuration.Repository.Repository)args.Repository, queueID));

			return settings;
		}
	}
}
