/*
 * Configuration service for the retrieve-from-Adobe-Sign action; it binds the base to this
 * folder's Configuration and makes defaulting do nothing.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            :base(module, taskTypeService) { }
        #endregion

        /// <summary>
        /// Sets no defaults, so a new configuration has no KeywordTypeID or DocTypeID, and
        /// ValidationService reports both until they are set.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
        }


    }
}
