/*
 * Configuration service for the send-to-secure-package action, bound to its generic Configuration
 * class. It overrides only property-bag support and keeps every other behavior of
 * ConfigurationServiceBase.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage
{
	internal class ConfigurationService : ConfigurationServiceBase< Configuration >
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }

		public override bool SupportsPropertyBags => true;
	}
}
