using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Rules.CheckChartData
{
    /// <summary>
    /// Rule with no behaviour of its own in this class.
    /// </summary>
    internal class Execution : ExecutionBase<Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData.Configuration, IWorkItem>
    {
        public Execution()
        { }
    }
}
