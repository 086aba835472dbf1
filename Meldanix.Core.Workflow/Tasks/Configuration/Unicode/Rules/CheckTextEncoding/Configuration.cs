/*
 * Empty configuration type that relies only on the generic base configuration.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Rules.CheckTextEncoding
{
	public class Configuration : GenericTaskConfigurationBase
    {
    }
}
