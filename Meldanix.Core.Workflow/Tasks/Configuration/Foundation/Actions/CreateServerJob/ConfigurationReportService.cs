/*
 * Builds the configuration-report rows for the create-server-job action from the task's stored
 * settings. Every path yields exactly three name/value pairs in order: the job description, the
 * server the job is sent to, and whether the distribution recipient is taken from the active
 * document. A missing server setting falls back to a default before the row is built.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreateServerJob;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateServerJob
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			var jobDescription = String.Empty;
			args.Configuration.TryGetValue(nameof(TaskConfiguration.JobDescription), out jobDescription);
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_JOB_DESCRIPTION"), jobDescription);

			long serverFlags = (long)WorkflowJobServerFlags.SendToServerObjectDistribSource;
			// TryGetValue overwrites the initializer, so this reassignment is what restores the
			// distribution-source default when ServerFlags is absent.
			if (!args.Configuration.TryGetValue(nameof(TaskConfiguration.ServerFlags), out serverFlags))
				serverFlags = (long)WorkflowJobServerFlags.SendToServerObjectDistribSource;

			// Only the exact distribution-source value takes this branch; any other ServerFlags
			// value shows the configured server type instead.
			if (serverFlags == (long)WorkflowJobServerFlags.SendToServerObjectDistribSource)
			{
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_SEND_JOB_TO_THIS_SERVER"), Strings.GetString("STR_WF_USEDISTRIBSOUURCEOFACTDOC"));
			}
			else
			{
				long serverEnum = (long)TaskConfiguration.CreateServerJobServerTypes.OnlyHighVolServers;
				if (!args.Configuration.TryGetValue(nameof(TaskConfiguration.Server), out serverEnum))
					serverEnum = (long)TaskConfiguration.CreateServerJobServerTypes.OnlyHighVolServers;
				// The cast is unchecked, so a stored number with no named member prints as that
				// number through ToString.
				var jobServer = (TaskConfiguration.CreateServerJobServerTypes)serverEnum;
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_SEND_JOB_TO_THIS_SERVER"), jobServer.ToString());
			}

			args.Configuration.TryGetValue(nameof(TaskConfiguration.IfUseDocRecipient), out bool ifUseDocRecipient);
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_WF_USEDISTRIBRECIP_FROMACTDOC"), ifUseDocRecipient.ToString());
		}
	}
}
