/*
 * Configuration service for the submit report-capture request action, binding
 * ConfigurationServiceBase to that action's Configuration type and forwarding its module and task
 * type service.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCaptureRequest
{
	internal class ConfigurationService : ConfigurationServiceBase<Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCaptureRequest.Configuration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}
	}
}
