/*
 * Configuration for the submit report-capture patient action, adding nothing to the generic base.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient
{
	public class Configuration : Meldanix.Workflow.Tasks.GenericTaskConfigurationBase
	{
	}
}
