/*
 * Configuration service for the cancel report-capture batch action. It binds
 * ConfigurationServiceBase to that action's Configuration type and only forwards the module and
 * owning task type service to the base.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.CancelReportCaptureBatch
{
	internal class ConfigurationService : ConfigurationServiceBase<Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.CancelReportCaptureBatch.Configuration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}
	}
}
