/*
 * Configuration for the send-to-secure-package action, using the generic base with no added
 * members.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage
{
	public class Configuration : GenericTaskConfigurationBase
	{
	}
}
