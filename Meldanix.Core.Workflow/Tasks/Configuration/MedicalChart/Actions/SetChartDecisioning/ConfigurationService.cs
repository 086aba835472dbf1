namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning
{
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

/// <summary>
/// ConfigurationService.
/// </summary>
internal class ConfigurationService : ConfigurationServiceBase<Configuration>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
    /// </summary>
    /// <param name="module">The <see cref="ConfigurationModule"/>.</param>
    /// <param name="taskTypeService">The task type service implementation.</param>
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    {
    }

    /// <summary>
    /// Sets default configuration values for a task type of this kind.
    /// </summary>
    /// <param name="args">The configuration args, including the Configuration to be initialized.</param>
    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        // Every flag starts false, so a new task fails validation until analysis or coding is
        // switched on.
        args.Configuration.Set("RequiresAnalysis", false);
        args.Configuration.Set("RequiresCoding", false);
        args.Configuration.Set("RequiresAnalysisAfterDischarge", false);
        args.Configuration.Set("RequiresCodingAfterDischarge", false);
    }
}
}
