/*
 * Builds the configuration report for the transition-item action as four rows in a fixed order:
 * lifecycle, source queue, destination queue, and the remove-user-assignments checkbox. The
 * IsFromQFromProp and IsToQFromProp flags decide how each queue row is described. A set flag shows
 * the queue as coming from a named property. A clear flag shows a repository item built through
 * ConfigReportSettingNameValuePair.CreateAsync.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;

using XSharpModel = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.TransitionItem
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		override public async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> results = new List<ConfigReportSetting>();

			ItemID lifeCycleID;
			args.Configuration.TryGetValue(TaskConfiguration.LifeCycleID_FieldName, out lifeCycleID);
			// The lifecycle ID is handed to CreateAsync together with args.Repository to build the
			// row, with no check of its own here.
			results.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_LIFECYCLE"), args.Repository, lifeCycleID));

			bool IsFromQFromProp;
			args.Configuration.TryGetValue(TaskConfiguration.IsFromQFromPropFieldName, out IsFromQFromProp);
			if (IsFromQFromProp)
			{
				string sourceQueuePropertyName;
				args.Configuration.TryGetValue(TaskConfiguration.SourceQueuePropertyName_FieldName, out sourceQueuePropertyName);
				results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FROM_QUEUE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", sourceQueuePropertyName)));
			}
			else
			{
				ItemID sourceQueueID;
				args.Configuration.TryGetValue(TaskConfiguration.SourceQueueID_FieldName, out sourceQueueID);
				// A null ID, or one with DatabaseID 0, is shown as the current queue rather than
				// looked up. DatabaseID 0 is what Service.CurrentQueueID carries, and
				// ConfigurationService writes that value as the default source. So a freshly
				// defaulted task shows the current-queue label in this row.
				if (sourceQueueID == null || sourceQueueID.DatabaseID == 0)
				{
					results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FROM_QUEUE"), Strings.GetString("STR_RC_CURRENT_QUEUE_ANGLE_BRACKETS")));
				}
				else
				{
					results.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_FROM_QUEUE"), args.Repository, sourceQueueID));
				}
			}

			bool IsToQFromProp;
			args.Configuration.TryGetValue(TaskConfiguration.IsToQFromPropFieldName, out IsToQFromProp);
			if (IsToQFromProp)
			{
				string destQueuePropertyName;
				args.Configuration.TryGetValue(TaskConfiguration.DestQueuePropertyName_FieldName, out destQueuePropertyName);
				results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TO_QUEUE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", destQueuePropertyName)));
			}
			else
			{
				ItemID destQueueID;
				args.Configuration.TryGetValue(TaskConfiguration.DestQueueID_FieldName, out destQueueID);
				// Unlike the source queue, the destination has no current-queue case. Whatever ID
				// was read, including one with DatabaseID 0, is passed to CreateAsync.
				results.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_TO_QUEUE"), args.Repository, destQueueID));
			}

			bool removeUserAssignments;
			args.Configuration.TryGetValue(TaskConfiguration.RemoveUserAssignments_FieldName, out removeUserAssignments);
			// The checkbox shows the stored flag, which ConfigurationService defaults to false.
			results.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_REMOVEALLUSERASSIGNMENTS"), removeUserAssignments));

			return results;
		}
	}
}
