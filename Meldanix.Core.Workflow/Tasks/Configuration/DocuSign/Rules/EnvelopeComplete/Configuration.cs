/*
 * Empty configuration type that relies wholly on GenericTaskConfigurationBase; its default Status
 * value is set by the ConfigurationService in the same namespace.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Rules.EnvelopeComplete
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
