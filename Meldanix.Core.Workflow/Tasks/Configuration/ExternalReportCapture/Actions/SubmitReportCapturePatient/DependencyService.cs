/*
 * Dependency service for the submit patient action, relying entirely on DependencyServiceBase.
 */
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

	}
}
