/*
 * Reports the auto-indexing choice of the OCR-queue action as one name/value pair under the
 * indexing-type label. The long stored under the AutoIndexingType key is cast and switched on.
 * AutoIndex and IAI each get their own text, and every other value falls to the default "none"
 * text. Exactly one item is yielded, and only when the caller enumerates the sequence.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing
{
    /// <inheritdoc cref="Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationReportServiceBase" />
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            long autoIndexOptionsValue;
            // The returned bool is ignored, so the switch runs on whatever value TryGetValue
            // assigns to autoIndexOptionsValue.
            args.Configuration.TryGetValue(Configuration.TaskConfigurationConstants.AutoIndexOptions, out autoIndexOptionsValue);

            switch ((AutoIndexOptions)autoIndexOptionsValue)
            {
                case AutoIndexOptions.AutoIndex:
                    yield return
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_INDEXING_TYPE"),
                            Strings.GetString("STR_AUTOINDEXING"));
                    break;
                case AutoIndexOptions.IAI:
                    yield return
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_INDEXING_TYPE"),
                            Strings.GetString("STR_INTELLIGENT_AUTOINDEXING"));
                    break;
                // Any value that matches neither named case lands here, so the report always
                // contains an indexing-type row.
                default:
                    yield return
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_INDEXING_TYPE"),
                            Strings.GetString("STR_RC_NONE"));
                    break;
            }
        }
    }
}
