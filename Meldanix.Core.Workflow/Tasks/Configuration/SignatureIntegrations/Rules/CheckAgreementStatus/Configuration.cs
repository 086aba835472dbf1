/*
 * Configuration type for the agreement status rule, adding nothing to
 * GenericTaskConfigurationBase.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
