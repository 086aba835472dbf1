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
}
