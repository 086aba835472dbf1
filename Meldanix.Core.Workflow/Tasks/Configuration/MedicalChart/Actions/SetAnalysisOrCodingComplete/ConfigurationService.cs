namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetAnalysisOrCodingComplete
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
    /// Sets default configuration values for this Task Type.
    /// </summary>
    /// <param name="args">The configuration args, including the Configuration to be initialized.</param>
    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        // Defaults to completing in coding only, so a new action does something without further
        // setup.
        args.Configuration.Set("CompleteInAnalysis", false);
        args.Configuration.Set("CompleteInCoding", true);
        args.Configuration.Set("CompleteIfUnassigned", false);
    }
}
}
