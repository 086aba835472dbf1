/*
 * Binds the Exclude from Document Retention action to its strongly typed Configuration through
 * ConfigurationServiceBase; it adds no defaults or overrides of its own, so all its behavior comes
 * from the base class.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention
{
    /// <summary>
    /// The ConfigurationService for the "Exclude from Document Retention" action task type.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor(s)

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        #endregion
    }
}
