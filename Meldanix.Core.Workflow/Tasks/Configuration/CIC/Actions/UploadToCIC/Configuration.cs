namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC.Actions.UploadToCIC
{
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Configuration;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.DatabaseFlags;

    /// <inheritdoc cref="GenericTaskConfigurationBase" />
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
