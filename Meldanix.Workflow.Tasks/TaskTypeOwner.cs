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
  Alto, // 0x00000015
  AnyRulesDevSupport, // 0x00000016
  ApplicationEnablers, // 0x00000017
  Approvals, // 0x00000018
  ApprovalsManager, // 0x00000019
  ApprovalsService, // 0x0000001A
  CaptureSignatureIntegrations, // 0x0000001B
  ClassicWorkflow, // 0x0000001C
  Client, // 0x0000001D
  Collaboration, // 0x0000001E
  CollaborationRAF, // 0x0000001F
  Common, // 0x00000020
  ConfigurationProvider, // 0x00000021
  ContentWorkFlow, // 0x00000022
  Core, // 0x00000023
  CoreModule, // 0x00000024
  Custom, // 0x00000025
  DocRetentionCandidatesPlugin, // 0x00000026
  Document, // 0x00000027
  DocumentTransfer, // 0x00000028
  DocumentsPlugin, // 0x00000029
  EForms, // 0x0000002A
  Email, // 0x0000002B
  EmailAdministration, // 0x0000002C
  Explorer, // 0x0000002D
  Form, // 0x0000002E
  Foundation, // 0x0000002F
  FoundationSDK_57, // 0x00000030
  GatewayTool, // 0x00000031
  HPAutomation, // 0x00000032
  ImageOps, // 0x00000033
  ImportDocument, // 0x00000034
  KeywordMgmt, // 0x00000035
  Meldanix, // 0x00000036
  MeldanixCore, // 0x00000037
  MeldanixSoftware, // 0x00000038
  MeldanixUniversalServices, // 0x00000039
  Module, // 0x0000003A
  OnBase, // 0x0000003B
  OnBaseFoldering, // 0x0000003C
  OnBaseSystem, // 0x0000003D
  OperationsCenter, // 0x0000003E
  OutsideClient, // 0x0000003F
  Process, // 0x00000040
  ProcessFoundation, // 0x00000041
  ReceptorRegistered, // 0x00000042
  RecordsArray, // 0x00000043
  RecordsManagement, // 0x00000044
  RedactionConnector, // 0x00000045
  Research, // 0x00000046
  Solutions, // 0x00000047
  Studio, // 0x00000048
  StudioCoreUI, // 0x00000049
  StudioDocumentTasks, // 0x0000004A
  StudioForWeb, // 0x0000004B
  System, // 0x0000004C
  TaskLibrary, // 0x0000004D
  Unity, // 0x0000004E
  UnityForms, // 0x0000004F
  Universal, // 0x00000050
  UserInterface, // 0x00000051
  WAM, // 0x00000052
  WebIntegration, // 0x00000053
  WfApprovalEngine, // 0x00000054
  WorkItemsAndProcesses, // 0x00000055
  WorkflowFeature, // 0x00000056
  Xpedite, // 0x00000057
  Lpe, // 0x00000058
  Software, // 0x00000059
  // Other spellings callers use for the members above.
  AgendaManager = Government_AgendaManagement,
  AgendaMinutes = Government_AgendaManagement,
  CaptureSMS = Capture_ScanningAndMobile,
  DigitalSignatures = Identity_DigitalSignatures,
  EIS = EIS_WorkflowMessaging,
  EISMessaging = EIS_WorkflowMessaging,
  EISWorkflowMessaging = EIS_WorkflowMessaging,
  ExternalAccess = InsuranceIntegrationsAndApplications_ExternalAccess,
  FOUNDATION = Foundation,
  Healthcare = HealthCare_ContentServicesInterOperability,
  Medical = MedicalRecords,
  None = Unknown,
  Scanning = Capture_ScanningAndMobile,
  WorkFlow = Workflow,
  Workview = WorkView
}
