/*
 * Lists the copy-property action's settings as configuration report rows. The source property name
 * row always comes first; the copy type then selects which destination rows follow, each read by
 * key from args.Configuration.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyProperty
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{

		}

		/// <summary>
		/// A lazy iterator, so settings are read only as the caller enumerates them.
		/// </summary>
		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			args.Configuration.TryGetValue("PropertyName", out string propertyName);
			// This row is yielded whether or not the key was found.
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propertyName);

			args.Configuration.TryGetValue("CopyPropertyType", out long copyProperty);
			// A missing type reads as 0 and is cast without a range check; values outside the
			// three cases add no rows.
			var copyPropType = (global::Meldanix.Workflow.Tasks.Actions.CopyProperty.CopyPropertyType)copyProperty;
			// Row counts per type: CopyProperty adds two more rows, the destination property and
			// the overwrite checkbox, for three in total; CopyEForm and CopyXMLPath add one each,
			// for two.
			switch (copyPropType)
			{
				case global::Meldanix.Workflow.Tasks.Actions.CopyProperty.CopyPropertyType.CopyProperty:
					args.Configuration.TryGetValue("DestProperty", out string destPropertyName);
					yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_TO_ANOTHER_PROPERTY"), destPropertyName);

					// Only the plain-copy case reports the overwrite flag; the e-form and XML-path
					// cases have no such row.
					args.Configuration.TryGetValue("OverwriteIfExists", out bool overwriteIfExists);
					yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_OVERWRITE_IF_PROPERTY_EXISTS"), overwriteIfExists);

					break;
				case global::Meldanix.Workflow.Tasks.Actions.CopyProperty.CopyPropertyType.CopyEForm:
					args.Configuration.TryGetValue("EFormField", out string fieldName);
					yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_TO_EFORM_FIELD"), fieldName);
					break;
				// XPath is shown as the stored string, without parsing or checking.
				case global::Meldanix.Workflow.Tasks.Actions.CopyProperty.CopyPropertyType.CopyXMLPath:
					args.Configuration.TryGetValue("XPath", out string xmlPath);
					yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_TO_XML_PATH"), xmlPath);
					break;
			}
		}
	}
}
