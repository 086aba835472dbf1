using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreateDocFromDocTemplate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate
{
	/// <summary>
	/// Adds nothing to the generic base; it supplies the type argument for the configuration
	/// service.
	/// </summary>
	public class Configuration : GenericTaskConfigurationBase
	{
	}
}
