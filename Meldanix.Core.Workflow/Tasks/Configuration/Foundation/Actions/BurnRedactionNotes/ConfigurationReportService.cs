/*
 * Lists the Burn Redaction Notes action's four boolean options as checkbox rows in the
 * configuration report. The options are delete notes, convert to black and white, fill
 * document-handle keywords and display the redacted image. Each row appears only when its key
 * exists in the configuration, and rows come out in that fixed order.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // The same val variable is reused for every key. A failed lookup skips that row, so a
            // partial configuration yields fewer rows rather than unchecked ones.
            if (args.Configuration.TryGetValue<bool>("DeleteNotes", out var val))
            {
                yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_DELETE_REDACTION_NOTES"), val);
            }

            if (args.Configuration.TryGetValue<bool>("ConvertToBW", out val))
            {
                yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_CONVERT_REDACTED_IMAGE_TO_BW"), val);
            }

            if (args.Configuration.TryGetValue<bool>("FillDocHandleKW", out val))
            {
                yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS"), val);
            }

            // Display comes last here, although the configuration service seeds it before
            // FillDocHandleKW; report order follows this method, not the defaults.
            if (args.Configuration.TryGetValue<bool>("Display", out val))
            {
                yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_DISPLAY_REDACTED_IMAGE"), val);
            }
        }
    }
}
