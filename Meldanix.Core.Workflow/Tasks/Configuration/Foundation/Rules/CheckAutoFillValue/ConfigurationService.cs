using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks.Rules.CheckAutoFillValue;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckAutoFillValue
{
    /// <summary>
    /// Configuration service for CheckAutoFillValue rule.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.CheckAutoFillValue.TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // New rules default to the Equals comparison operator.
            args.Configuration.Set(
                "Operator", (long)KeywordCompareOperator.Equals);
        }
    }
}
