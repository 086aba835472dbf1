/*
 * Builds the read-only configuration report rows for the action that marks chart coding or
 * analysis complete. GetSettingItems is an iterator, so nothing is read from args.Configuration
 * until the caller enumerates the result, and each new enumeration reads the configuration again.
 * Each of the three boolean settings becomes one checkbox row, only when its key is present, in
 * the fixed order coding, analysis, unassigned.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetAnalysisOrCodingComplete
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
        // With the defaults from ConfigurationService (coding true, analysis and unassigned
        // false), all three keys exist, so the report shows one checked row followed by two
        // unchecked ones.
        if (args.Configuration.TryGetValue("CompleteInCoding", out bool completeInCoding))
        {
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_COMPLETE_CODING"), completeInCoding);
        }

        if (args.Configuration.TryGetValue("CompleteInAnalysis", out bool completeInAnalysis))
        {
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_COMPLETE_ANALYSIS"), completeInAnalysis);
        }

        // A missing key produces no row at all, not an unchecked one.
        if (args.Configuration.TryGetValue("CompleteIfUnassigned", out bool completeIfUnassigned))
        {
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_COMPLETE_WHEN_UNASSIGNED"), completeIfUnassigned);
        }
    }
}
}
