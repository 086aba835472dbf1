using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Actions.TransitionToFinalDisposition
{
  /// <summary>
  /// Client Side task Configuration
  /// </summary>
  public class Configuration : GenericTaskConfigurationBase
  {
  }
}
