namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning
{
using Meldanix.Workflow.Tasks;

/// <summary>
/// SubclassConfig.
/// </summary>
public class Configuration : GenericTaskConfigurationBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Configuration"/> class.
    /// </summary>
    public Configuration()
        : base()
    {
    }
}
}
