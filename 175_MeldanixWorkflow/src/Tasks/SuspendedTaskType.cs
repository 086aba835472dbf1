namespace Meldanix.Workflow.Tasks;

/// <remarks>
///   <para>Do not reorder or change any existing values in this enum.</para>
/// </remarks>
public enum SuspendedTaskType : long
{
  /// <summary>
  /// Values are stored, so numbers must stay fixed; new kinds go at the end.
  /// </summary>
  DisplayForm = 1,
  Question = 2,
  Print = 3,
  Display = 4,
  DisplaySeparate = 5,
  Message = 6,
  DisplayElectronicForm = 7,
  ReindexDocument = 8,
  SelectUser = 9,
  DisplayWorkViewObject = 10, // 0x000000000000000A
  ImportDocument = 11, // 0x000000000000000B
  NewReadingGroupAssign = 12, // 0x000000000000000C
  StampVersion = 13, // 0x000000000000000D
  ExecuteVBScript = 14, // 0x000000000000000E
  Breakpoint = 15, // 0x000000000000000F
  StepBreakpoint = 16, // 0x0000000000000010
  DisplayFormURL = 17, // 0x0000000000000011
  ComposeDocument = 18, // 0x0000000000000012
  SignDocument = 19, // 0x0000000000000013
  VerifyPassword = 20, // 0x0000000000000014
  CreateNote = 21, // 0x0000000000000015
  SetFolderAndTemplate = 22, // 0x0000000000000016
  DisplayFolderForDocument = 23, // 0x0000000000000017
  DisplayURL = 24, // 0x0000000000000018
  CreateEForm = 25, // 0x0000000000000019
  DisplayCustomWebInterface = 26, // 0x000000000000001A
  SplitDocument = 27, // 0x000000000000001B
  CreateAgendaItem = 28, // 0x000000000000001C
  DisplayHTML = 29, // 0x000000000000001D
  DisplayUnityForm = 30, // 0x000000000000001E
  ExecuteUnityScript = 31, // 0x000000000000001F
  AddFirstApprovers = 32, // 0x0000000000000020
  SetFolderAndTemplateNoRefresh = 33, // 0x0000000000000021
  GenerateDocumentPacket = 34, // 0x0000000000000022
  SelectKeyset = 35, // 0x0000000000000023
  DisplayBiometricScanner = 36, // 0x0000000000000024
  CreateDocumentFromEDMDocumentTemplate = 37, // 0x0000000000000025
  DisplayWorkitemList = 38, // 0x0000000000000026
  CloseWorkViewObject = 39, // 0x0000000000000027
  DisplayWorkViewObjectForInput = 40, // 0x0000000000000028
  ActionQueueTask = 41, // 0x0000000000000029
  AddApprovalRecord = 42, // 0x000000000000002A
  ApplicationDataCapture = 43, // 0x000000000000002B
  AsynchronousResults = 44, // 0x000000000000002C
  AutoCreateDocumentWithRelationship = 45, // 0x000000000000002D
  Autofill = 46, // 0x000000000000002E
  AwaitingClientRules = 47, // 0x000000000000002F
  Completion = 48, // 0x0000000000000030
  Configuration = 49, // 0x0000000000000031
  CoreScript = 50, // 0x0000000000000032
  CreateDiscussionThread = 51, // 0x0000000000000033
  CreateDocuSignEnvelope = 52, // 0x0000000000000034
  Dialog = 53, // 0x0000000000000035
  DisplayForAction = 54, // 0x0000000000000036
  ElectronicDocument = 55, // 0x0000000000000037
  ExplorerWindowDisplayDocument = 56, // 0x0000000000000038
  ExplorerWindowDisplayDocumentMaximized = 57, // 0x0000000000000039
  FolderAndTemplateConfirmation = 58, // 0x000000000000003A
  Forms = 59, // 0x000000000000003B
  HyperPageDisplay = 60, // 0x000000000000003C
  ImportCriteria = 61, // 0x000000000000003D
  Light = 62, // 0x000000000000003E
  LinkUrlFailure = 63, // 0x000000000000003F
  Meldanix_Unity_Workview = 64, // 0x0000000000000040
  MissingCustomKeywordFlow = 65, // 0x0000000000000041
  NamesFolder = 66, // 0x0000000000000042
  NewVersionUploaded = 67, // 0x0000000000000043
  OnBaseThin = 68, // 0x0000000000000044
  QueueAndFinished = 69, // 0x0000000000000045
  ReplaceApprovalUser = 70, // 0x0000000000000046
  RobotAutomation = 71, // 0x0000000000000047
  SetPortfolioAndTemplate = 72, // 0x0000000000000048
  SetPortfolioAndTemplateSuppressRefresh = 73, // 0x0000000000000049
  System = 74, // 0x000000000000004A
  TaskActionHPAutomation = 75, // 0x000000000000004B
  TaskAssignmentRequired = 76, // 0x000000000000004C
  User = 77, // 0x000000000000004D
  UserAction = 78, // 0x000000000000004E
  VerifyVersionStamping = 79, // 0x000000000000004F
  WaitForData = 80, // 0x0000000000000050
  WaitForDataOrSignature = 81, // 0x0000000000000051
  WaitForDocuSignMetrics = 82, // 0x0000000000000052
  WorkAssignedManagerApproval = 83, // 0x0000000000000053
  WorkView = 84, // 0x0000000000000054
  eFormsGenericPage = 85, // 0x0000000000000055
  eFormsWebDesignerPage = 86, // 0x0000000000000056
  // Other spellings callers use for the members above.
  CloseObject = CloseWorkViewObject,
  DocumentTemplateCreation = CreateDocumentFromEDMDocumentTemplate,
  ExplorerWindowDisplayFolder = DisplayFolderForDocument,
  MessageBoxDisplay = Message,
  PrintDocument = Print,
  UnityScript = ExecuteUnityScript,
  UserPrompt = Question
}
