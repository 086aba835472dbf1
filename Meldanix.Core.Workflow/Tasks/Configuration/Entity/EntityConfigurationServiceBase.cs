/*
 * Base for entity task configuration services; it adds nothing beyond passing the module and task
 * type service on to ConfigurationServiceBase.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity
{
    abstract class EntityConfigurationServiceBase<Tconfig> : ConfigurationServiceBase<Tconfig>
        where Tconfig : class, ITaskTypeConfiguration
    {
        /// <summary>
        /// Same key that entity validation reads when the source type is a work item property.
        /// </summary>
        public const string DEFAULT_PROPERTY_NAME_KEY = "WorkItemProperty";
        
        protected EntityConfigurationServiceBase( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        { }
    }
}
