/*
 * Typed configuration for the create-document-from-template action, adding nothing to
 * GenericTaskConfigurationBase.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate
{
	public class Configuration : GenericTaskConfigurationBase
	{
	}
}
