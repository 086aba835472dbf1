/*
 * Generic configuration service for external-access task types that adds nothing to
 * ConfigurationServiceBase. It accepts any reference type implementing ITaskTypeConfiguration as
 * Tconfig and forwards the module and owning task type service to the base. Service in this
 * namespace builds it with the CreateUser configuration.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess
{
    internal class ExternalAccessConfigurationService<Tconfig> : ConfigurationServiceBase<Tconfig> where Tconfig : class, ITaskTypeConfiguration
    {
        public ExternalAccessConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}
