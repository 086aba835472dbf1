/*
 * Produces the purge-document report from two boolean keys that ConfigurationService seeds. The
 * first row is a purge-type label chosen from PurgeAllDocuments, and the second is a checkbox row
 * showing BreakProcessing.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PurgeDocument
{
	using System.Collections.Generic;
	using Meldanix.Common.Core.Repository.ConfigReport;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Configuration.Repository.ConfigReport;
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
		/// Written as an iterator, so the configuration is read only when the caller enumerates the
		/// result, and again on every enumeration. It always yields two rows.
		/// </summary>
		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			// With the default of false from ConfigurationService, the else branch runs and the
			// row shows the STR_EFORM_DOCUMENT_TYPES_ONLY label.
			args.Configuration.TryGetValue("PurgeAllDocuments", out bool purgeAllDocuments);

			if (purgeAllDocuments)
			{
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PURGE_TYPE"), Strings.GetString("STR_ANY_DOCUMENT_TYPE"));
			}
			else
			{
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PURGE_TYPE"), Strings.GetString("STR_EFORM_DOCUMENT_TYPES_ONLY"));
			}

			args.Configuration.TryGetValue("BreakProcessing", out bool breakProcessing);
			yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_ABORT_PROCESSING_AFTER_PURGE"), breakProcessing);
		}
	}
}
