/*
 * Turns the Break Processing action's stored break type into a single configuration-report row
 * labelled with the break-type string. The type is kept in the configuration as a long and cast to
 * BreakProcessingType. Each of four known values then maps to its own localized description.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BreakProcessing;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BreakProcessing
{
    /// <summary>
    /// Provides functionality to output task configurations to configuration reports.
    /// </summary>
    sealed class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The module associated with the workflow.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Lazy iterator that yields at most one row. A value outside the handled cases produces no
        /// rows instead of throwing.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // If the key is missing, result keeps its default of 0, which is then cast like any
            // stored value.
            args.Configuration.TryGetValue<long>("BreakType", out var result);
            // The cast does not check the number, so out-of-range values reach the switch
            // unchanged and end in the default branch.
            var breakType = (BreakProcessingType)result;
            switch (breakType)
            {
                case BreakProcessingType.CurrentTaskList:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_BREAK_TYPE"), Strings.GetString("STR_RC_WF_BREAK_CURRENT_TASKLIST"));
                    yield break;

                case BreakProcessingType.CurrentDocument:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_BREAK_TYPE"), Strings.GetString("STR_RC_WF_FOR_CURRENT_DOC"));
                    yield break;

                case BreakProcessingType.LinkedDocument:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_BREAK_TYPE"), Strings.GetString("STR_RC_BREAK_ALL_RPOCESS_FOR_TOP_LEVEL_DOCUMENT"));
                    yield break;

                case BreakProcessingType.TimerExecution:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_BREAK_TYPE"), Strings.GetString("STR_RC_BREAK_WORKFLOW_TIMER_EXECUTION"));
                    yield break;

                // Any value other than the four named cases leaves the report without a break-type
                // row.
                default:
                    yield break;
            }
        }
    }
}
