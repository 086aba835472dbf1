namespace Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.RemoveExternalClinicalDocumentLock
{
  /// <summary>
  /// Client Side Task Configuration.
  /// </summary>
  public class Configuration :
    Meldanix.Workflow.Tasks.GenericTaskConfigurationBase
  {
  }
}
