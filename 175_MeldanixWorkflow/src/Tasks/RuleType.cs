namespace Meldanix.Workflow.Tasks;

/// <remarks>
///   <para>Do not reorder or change any existing values in this enum.</para>
/// </remarks>
public enum RuleType
{
  /// <summary>
  /// Values are stored, so numbers must stay fixed; the gaps in the sequence must not be reused.
  /// </summary>
  None = 0,
  Sys_PromptUserWithQuestionBox = 1,
  Key_KeywordValueExistsOnThisDocument = 2,
  Key_CheckKeywordValueOnThisDocument = 3,
  Doc_RelatedDocumentExists = 4,
  Key_KeywordValueExistsOnRelatedDocument = 5,
  Key_CheckKeywordValueOnRelatedDocument = 6,
  Doc_NoteExists = 10, // 0x0000000A
  Doc_NoteDoesNotExist = 11, // 0x0000000B
  Doc_RelatedDocumentDoesNotExist = 13, // 0x0000000D
  Doc_RelatedItemInQueue = 15, // 0x0000000F
  Key_CompareKeywordValuesForThisAndRelatedDocument = 16, // 0x00000010
  Sys_AuditSample = 20, // 0x00000014
  Sys_DllExitCall = 22, // 0x00000016
  Key_KeywordValueDoesNotExistOnThisDocument = 23, // 0x00000017
  Key_CheckDateKeywordOnThisDocument = 25, // 0x00000019
  Doc_CheckDocumentType = 26, // 0x0000001A
  Doc_CheckDocumentTypeGroup = 27, // 0x0000001B
  Key_CompareTwoKeywords = 28, // 0x0000001C
  Doc_RelatedItemInLifeCycle = 29, // 0x0000001D
  Sys_RunScript = 30, // 0x0000001E
  Key_CheckDateKeywordOnRelatedDocument = 31, // 0x0000001F
  Sys_CheckLastExecutionResult = 32, // 0x00000020
  Doc_ThisItemInQueue = 33, // 0x00000021
  Doc_ThisItemInLifeCycle = 34, // 0x00000022
  Doc_ThisItemHasBeenInQueue = 35, // 0x00000023
  Doc_RelatedItemHasBeenInQueue = 36, // 0x00000024
  Doc_ThisItemHasBeenInLifeCycle = 37, // 0x00000025
  Doc_RelatedItemHasBeenInLifeCycle = 38, // 0x00000026
  Sys_ThisDocumentAssignedToUser = 39, // 0x00000027
  Sys_RelatedDocumentAssignedToUser = 40, // 0x00000028
  Doc_SignatureIsValidOnDocument = 41, // 0x00000029
  Doc_DocumentWasSignedByUser = 42, // 0x0000002A
  Sys_CheckDocumentCountForQueue = 44, // 0x0000002C
  Doc_RelatedFolderContainsDocuments = 45, // 0x0000002D
  Doc_DocumentAssignedToReadingGroup = 46, // 0x0000002E
  Prop_PropertyExists = 47, // 0x0000002F
  KeySet_CheckAutoFillValue = 48, // 0x00000030
  KeySet_AutoFillRowExists = 49, // 0x00000031
  KeySet_CheckDateAutoFillValue = 50, // 0x00000032
  Prop_CompareTwoProperties = 51, // 0x00000033
  Prop_CheckPropertyValue = 52, // 0x00000034
  Prop_CheckDatePropertyValue = 53, // 0x00000035
  Doc_CheckPriorityOnThisDocument = 54, // 0x00000036
  Doc_CheckPriorityOnRelatedDocument = 55, // 0x00000037
  Sys_ExecutedIn = 56, // 0x00000038
  Doc_WorkViewObjectExists = 57, // 0x00000039
  Doc_ItemInWorkflow = 58, // 0x0000003A
  Doc_RelatedItemInWorkflow = 59, // 0x0000003B
  Doc_CheckDocumentFileFormat = 60, // 0x0000003C
  Sys_RunUnityScript = 61, // 0x0000003D
  Doc_IsFirstOrLastDocument = 63, // 0x0000003F
  Med_CheckChartData = 64, // 0x00000040
  Med_DocTypeExistsOnChart = 65, // 0x00000041
  Med_CheckDateData = 66, // 0x00000042
  /// <summary>
  /// Add-in rules use this one value rather than values of their own in the sequence.
  /// </summary>
  AddIn = 10000, // 0x00002710
}
