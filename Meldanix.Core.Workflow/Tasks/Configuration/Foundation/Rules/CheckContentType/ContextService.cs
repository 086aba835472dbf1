using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckContentType
{
    /// <summary>
    /// Narrows the configuration context to the single content type chosen in the rule.
    /// </summary>
    internal class ContextService : ContextServiceBase
    {
        public ContextService(
            ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc/>
        public override Task UpdateConfigurationContextAsync(
            IRepository repository,
            ITaskConfiguration configuration, 
            IConfigurationContext context,
            UpdateConfigurationContextType updateContextType,
            CancellationToken cancellation)
        {
            // Updates that only change task type references leave the context untouched.
            if(updateContextType == UpdateConfigurationContextType.TaskTypeReferenceUpdate)
            {
                return Task.CompletedTask;
            }

            // When a related configuration exists, that configuration is left to supply the
            // context, so this rule does not override it.
            if(configuration.RelatedConfiguration != null)
            {
                return Task.CompletedTask;
            }

            // If ContentType is absent, the context keeps whatever it had before. The item list is
            // cleared so that only the type restriction applies.
            if (configuration.TryGetValue("ContentType", out long configuredValue))
            {
                context.ContentTypes = ((WorkItemType)configuredValue).AsEnumerable();
                context.ContentTypeItems = Enumerable.Empty<ItemID>();
            }

            return Task.CompletedTask;
        }
    }
}
