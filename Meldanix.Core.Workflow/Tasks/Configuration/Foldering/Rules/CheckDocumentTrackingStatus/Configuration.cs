using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus
{
  /// <summary>
  /// Client Side task Configuration
  /// </summary>
  public class Configuration : GenericTaskConfigurationBase
  {
  }
}
