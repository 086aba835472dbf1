using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCaptureRequest
{
  /// <summary>
  /// A collection of properties that define the configuration of the external Report Capture action
  /// </summary>
  public class Configuration :
    GenericTaskConfigurationBase
  {
  }
}
