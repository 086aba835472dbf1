/*
 * Configuration type for the upload action, adding nothing to GenericTaskConfigurationBase.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
