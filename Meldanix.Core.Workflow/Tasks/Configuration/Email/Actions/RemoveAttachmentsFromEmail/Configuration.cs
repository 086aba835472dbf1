using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Email;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.RemoveAttachmentsFromEmail
{
	/// <summary>
	/// Configuration settings for the Remove attachments from Email workflow task.
	/// </summary>
	public class Configuration : GenericTaskConfigurationBase
	{
	}
}
