/*
 * Default context service for task types: it holds the ConfigurationModule, and its
 * UpdateConfigurationContextAsync does nothing and returns an already completed task. Task types
 * that keep no configuration context can use it as is; others override that method.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    class ContextServiceBase : ITaskTypeContextService, IService
    {
        private ConfigurationModule _module;

        public ContextServiceBase(ConfigurationModule module)
        {
            _module = module;
        }

        public ConfigurationModule Module { get { return _module; } }

        public virtual Task UpdateConfigurationContextAsync(IRepository repository, 
            ITaskConfiguration configuration, 
            IConfigurationContext context, 
            UpdateConfigurationContextType updateContextType, 
            CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }
    }
}
