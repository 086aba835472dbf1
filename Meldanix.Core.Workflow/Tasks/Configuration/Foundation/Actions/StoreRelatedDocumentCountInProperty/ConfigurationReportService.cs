/*
 * Reports the destination property of the store-related-document-count-in-property action as one
 * name/value row.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCountInProperty;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCountInProperty
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		/// <summary>
		/// As an iterator, the row is built only when the caller enumerates the result. If no
		/// property name is stored, the row carries whatever value TryGetValue left in
		/// propertyName.
		/// </summary>
		override public IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			string propertyName;
			args.Configuration.TryGetValue(TaskConfiguration.DestProperty_FieldName, out propertyName);

			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propertyName);
		}
	}
}
