/*
 * Configuration for the cancel report-capture batch action, adding nothing to the generic base.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.CancelReportCaptureBatch
{
	public class Configuration : Meldanix.Workflow.Tasks.GenericTaskConfigurationBase
	{
	}
}
