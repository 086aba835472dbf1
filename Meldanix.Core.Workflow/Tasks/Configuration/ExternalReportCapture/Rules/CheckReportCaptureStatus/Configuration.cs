using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Rules.CheckReportCaptureStatus
{
  /// <summary>
  ///   The client side task config
  /// </summary>
  public class Configuration : GenericTaskConfigurationBase
  {
  }
}
