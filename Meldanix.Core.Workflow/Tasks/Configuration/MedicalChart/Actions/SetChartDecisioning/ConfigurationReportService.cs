/*
 * Turns the four chart decisioning settings into configuration report checkbox rows, produced
 * lazily as the caller enumerates. Keys are checked in a fixed order: analysis, coding, analysis
 * after discharge, coding after discharge. A key absent from args.Configuration produces no row.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning
{
    /// <summary>
    /// Implements the <see cref="ConfigurationReportServiceBase" />
/// </summary>
/// <seealso cref="ConfigurationReportServiceBase" />
internal class ConfigurationReportService : ConfigurationReportServiceBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationReportService" /> class.
    /// </summary>
    /// <param name="module">The ConfigurationModule to use.</param>
    /// <param name="taskTypeService">The task type service implementation.</param>
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    /// <inheritdoc />
    public override System.Collections.Generic.IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
    {
        // ConfigurationService sets all four keys to false by default, so a newly created task
        // reports four unchecked rows.
        if (args.Configuration.TryGetValue("RequiresAnalysis", out bool requiresAnalysis))
                {
                    yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_REQUIRES_ANALYSIS"), requiresAnalysis);
                }

    if (args.Configuration.TryGetValue("RequiresCoding", out bool requiresCoding))
    {
        yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_REQUIRES_CODING"), requiresCoding);
    }

    // This row and the next one share the STR_RC_AFTER_DISCHARGE label. A reader can tell them
    // apart only by their order: this row is for analysis and the next is for coding.
    if (args.Configuration.TryGetValue("RequiresAnalysisAfterDischarge", out bool requiresAnalysisAfterDischarge))
                {
                    yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_AFTER_DISCHARGE"), requiresAnalysisAfterDischarge);
                }

    // Coding variant of the after-discharge setting; its label is identical to the row above.
    if (args.Configuration.TryGetValue("RequiresCodingAfterDischarge", out bool requiresCodingAfterDischarge))
                {
                    yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_AFTER_DISCHARGE"), requiresCodingAfterDischarge);
                }
}
}
}
