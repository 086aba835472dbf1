namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Rules.DocTypeExistsOnChart;

using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.DocTypeExistsOnChart;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

    /// <summary>
    /// This rule type declares only a parameterless constructor, so whatever it does on execution
    /// comes from ExecutionBase.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        public Execution() {}
    }
