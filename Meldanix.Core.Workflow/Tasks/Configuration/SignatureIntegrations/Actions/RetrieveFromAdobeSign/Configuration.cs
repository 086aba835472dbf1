/*
 * Configuration for the retrieve-from-Adobe-Sign action; all storage comes from
 * GenericTaskConfigurationBase.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign
{
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructor
        public Configuration() : base()
        { }
        #endregion
    }
}
