/*
 * Produces the single report row for the Exclude from Document Retention action: the exclusion
 * reason under its localized label.
 */
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention
{
    /// <summary>
    /// Provides the information to display in the ConfigReport for the "Exclude from Document Retention" action task type.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructor(s)

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        #endregion

        #region Public/Protected Methods

        /// <summary>
        /// Being an iterator, this reads the configuration only when the caller enumerates the
        /// result.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            string reason;
            // The TryGetValue result is ignored, so the row is yielded even when the key is absent
            // and shows whatever value reason was left with.
            args.Configuration.TryGetValue("Reason", out reason);

            // Reason
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_REASON_FOR_EXCLUSION"), reason);
        }

        #endregion
    }
}
