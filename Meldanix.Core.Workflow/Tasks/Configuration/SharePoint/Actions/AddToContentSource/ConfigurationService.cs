/*
 * Binds ConfigurationServiceBase to this folder's Configuration type. It only forwards module and
 * taskTypeService to the base and adds no behaviour of its own, so all reading, writing and
 * conversion runs through Configuration's overrides.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.AddToContentSource
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        #endregion
    }
}
