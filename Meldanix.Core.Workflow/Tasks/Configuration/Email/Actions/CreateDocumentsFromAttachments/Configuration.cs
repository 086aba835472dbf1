/*
 * Task configuration type that adds nothing to its base beyond an empty constructor.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments
{
	public class Configuration : GenericTaskConfigurationBase
	{
		public Configuration() 
		{
		}
	}
}
