/*
 * Builds the configuration report rows for the stamp-version action from the task's stored
 * settings. The stored flags decide how the version row is described. Their source bits select a
 * property name, a keyword type, or a constant version number. Any other combination gives the
 * show-dialog text. A checkbox row for the HaltOnError bit is then appended, so the result always
 * holds exactly two rows.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Shared.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StampVersion;


using XSharpModel = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StampVersion
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		override public async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> results = new List<ConfigReportSetting>();

			long flags;
			// The flags value is read once and reused for both the source selection and the final
			// checkbox row.
			args.Configuration.TryGetValue(TaskConfiguration.Flags_FieldName, out flags);

			// Masking with SourceMask keeps only the source bits, so any bits outside the mask
			// cannot change which branch is taken. Each branch adds exactly one row under the same
			// version-name label.
			if ((flags & (long)StampVersionFlags.SourceMask) == (long)StampVersionFlags.SourceProperty)
			{
				string propertyName;
				args.Configuration.TryGetValue(TaskConfiguration.PropertyName_FieldName, out propertyName);
				results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SET_VERSION_NAME"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
			}
			else if ((flags & (long)StampVersionFlags.SourceMask) == (long)StampVersionFlags.SourceKeyword)
			{
				// The keyword type is resolved from its stored item ID. When it does not resolve,
				// the row text is built from an empty display name instead of failing.
				XSharpModel.RepositoryItem keywordType = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.KeywordType_FieldName);
				results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SET_VERSION_NAME"), Strings.GetString("STR_FROM_KEYWORD_PARAM", keywordType != null ? await keywordType.GetDisplayNameAsync() : string.Empty)));
			}
			else if ((flags & (long)StampVersionFlags.SourceMask) == (long)StampVersionFlags.SourceVersionNum)
			{
				string constantValue;
				args.Configuration.TryGetValue(TaskConfiguration.ConstantValue_FieldName, out constantValue);
				results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SET_VERSION_NAME"), constantValue));
			}
			else
			{
				// Reached when the masked source bits match none of the three known sources.
				results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SET_VERSION_NAME"), Strings.GetString("STR_RC_SHOW_DIALOG")));
			}

			results.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DO_NOT_BREAK_PROCESSING"), FlagUtility.IsFlagSet(flags, StampVersionFlags.HaltOnError)));


			return results;
		}
	}
}
