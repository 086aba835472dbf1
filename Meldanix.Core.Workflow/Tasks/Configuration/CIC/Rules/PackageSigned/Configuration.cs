namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC.Rules.PackageSigned
{
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Tasks;

    /// <inheritdoc cref="GenericTaskConfigurationBase" />
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
