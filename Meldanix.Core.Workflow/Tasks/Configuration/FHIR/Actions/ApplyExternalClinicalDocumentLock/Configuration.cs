namespace Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.ApplyExternalClinicalDocumentLock
{
  /// <summary>
  /// Client Side Task Configuration.
  /// </summary>
  public class Configuration :
    Meldanix.Workflow.Tasks.GenericTaskConfigurationBase
  {
  }
}
