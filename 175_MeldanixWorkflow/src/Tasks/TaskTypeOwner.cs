namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Defines the offerings that a task type is available in. Intended to categorize and
/// allow sorting and filtering of task types in the product management system.
/// </summary>
/// <remarks>
///   <para>Do not reorder or change any existing values in this enum.</para>
/// </remarks>
public enum TaskTypeOwner
{
  /// <summary>
  /// Values are implicit from 0, so inserting a member would renumber every one after it.
  /// </summary>
  Unknown,
  Capture_ScanningAndMobile, // 0x00000001
  ContentPresentation, // 0x00000002
  CCM, // 0x00000003
  EIS_WorkflowMessaging, // 0x00000004
  FinancialServices, // 0x00000005
  Forms_Legacy, // 0x00000006
  Forms_Modern, // 0x00000007
  Government_AgendaManagement, // 0x00000008
  HealthCare_ContentServicesInterOperability, // 0x00000009
  HorizontalApplicationsAndIntegrations, // 0x0000000A
  Identity_DigitalSignatures, // 0x0000000B
  InfrastructureAndRunway, // 0x0000000C
  InsuranceIntegrationsAndApplications_Bid, // 0x0000000D
  InsuranceIntegrationsAndApplications_ExternalAccess, // 0x0000000E
  MedicalRecords, // 0x0000000F
  PatientCareAndInteraction, // 0x00000010
  QueriesAndCompliance, // 0x00000011
  Storage, // 0x00000012
  Workflow, // 0x00000013
  WorkView, // 0x00000014
}
