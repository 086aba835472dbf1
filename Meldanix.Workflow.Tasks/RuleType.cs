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
  /// <summary>
  /// The spellings under which callers name the rule types above.
  /// </summary>
  AddInActionType = AddIn,
  AutoFillRowExists = KeySet_AutoFillRowExists,
  CheckAFValue = KeySet_CheckAutoFillValue,
  CheckAutoFillRowExists = KeySet_AutoFillRowExists,
  CheckAutoFillValue = KeySet_CheckAutoFillValue,
  CheckDateKeyword = Key_CheckDateKeywordOnThisDocument,
  CheckDateProperty = Prop_CheckDatePropertyValue,
  CheckDatePropertyValue = Prop_CheckDatePropertyValue,
  CheckDatesAgainstAutoFillValue = KeySet_CheckDateAutoFillValue,
  CheckDocType = Doc_CheckDocumentType,
  CheckDocumentCountForQueue = Sys_CheckDocumentCountForQueue,
  CheckDocumentFileFormat = Doc_CheckDocumentFileFormat,
  CheckDocumentTypeGroup = Doc_CheckDocumentTypeGroup,
  CheckKeywordValue = Key_CheckKeywordValueOnThisDocument,
  CheckLastExecutionResult = Sys_CheckLastExecutionResult,
  CheckProperty = Prop_CheckPropertyValue,
  CompareKeywordValuesForThisAndRelatedDocument = Key_CompareKeywordValuesForThisAndRelatedDocument,
  CompareTwoKeywords = Key_CompareTwoKeywords,
  CompareTwoProperties = Prop_CompareTwoProperties,
  DLLExitCall = Sys_DllExitCall,
  DocAssignedToReadingGroup = Doc_DocumentAssignedToReadingGroup,
  DocHasBeenInLifeCycle = Doc_ThisItemHasBeenInLifeCycle,
  DocHasBeenInQueue = Doc_ThisItemHasBeenInQueue,
  DocumentWasSignedByUserRule = Doc_DocumentWasSignedByUser,
  ExecutedIn = Sys_ExecutedIn,
  IsFirstOrLastItem = Doc_IsFirstOrLastDocument,
  ItemAssignedToUser = Sys_ThisDocumentAssignedToUser,
  ItemHasBeenInLifeCycle = Doc_ThisItemHasBeenInLifeCycle,
  ItemHasBeenInQueue = Doc_ThisItemHasBeenInQueue,
  KeywordExistsOnDocument = Key_KeywordValueExistsOnThisDocument,
  MedCheckDateData = Med_CheckDateData,
  MedDocTypeExistsOnChart = Med_DocTypeExistsOnChart,
  MedRecCheckChartData = Med_CheckChartData,
  PromptUserWithQuestionBox = Sys_PromptUserWithQuestionBox,
  RelatedFolderContainsDocuments = Doc_RelatedFolderContainsDocuments,
  RelatedItemDoesNotExist = Doc_RelatedDocumentDoesNotExist,
  RelatedItemExists = Doc_RelatedDocumentExists,
  RULE_DOC_IN_LC = Doc_ThisItemInLifeCycle,
  RULE_DOC_IN_Q = Doc_ThisItemInQueue,
  RULE_DOC_IN_WF = Doc_ItemInWorkflow,
  RunScript = Sys_RunScript,
  RunUnityScript = Sys_RunUnityScript,
  SignatureIsValidOnDocumentRule = Doc_SignatureIsValidOnDocument,
  System_Audit_Sample = Sys_AuditSample,
  WVDocumentExistsInWV = Doc_WorkViewObjectExists,
  /// <summary>
  /// Rule types that callers name and that have no number above; numbered after the last one.
  /// </summary>
  Any = 67, // 0x00000043
  AutofillSetValueCheckOperator = 68, // 0x00000044
  AutofillSetValueExists = 69, // 0x00000045
  CheckIfStatement = 70, // 0x00000046
  CheckPriorityOnDocumentRefactored = 71, // 0x00000047
  CheckPriorityOnWorkViewObjectRefactored = 72, // 0x00000048
  CheckPropertyValueOnDocumentRefactored = 73, // 0x00000049
  CombinedCoverPage = 74, // 0x0000004A
  Conditional_RandomOutcome = 75, // 0x0000004B
  DelayedFolderTypePageCount = 76, // 0x0000004C
  DelayedFolderTypeRelatedPageCount = 77, // 0x0000004D
  DirectEntry = 78, // 0x0000004E
  FieldValueExistsOnDocument = 79, // 0x0000004F
  FrmCoverSheet = 80, // 0x00000050
  KeyedNoteValidation = 81, // 0x00000051
  KeywordedNoteExists = 82, // 0x00000052
  KeywordRecordValueExistsOnDocument = 83, // 0x00000053
  NextItem = 84, // 0x00000054
  PortfolioCoverSheet = 85, // 0x00000055
  PortfolioCoverSheetEdit = 86, // 0x00000056
  PortfolioFolderTypeCoversheet = 87, // 0x00000057
  PortfolioRelatedCombinedCoverPage = 88, // 0x00000058
  PortfolioRelatedEntryForm = 89, // 0x00000059
  PortfolioRelatedNoteView = 90, // 0x0000005A
  PortfolioRelatedQueryEntryForm = 91, // 0x0000005B
  PortfolioRelatedQueryEntryFormEdit = 92, // 0x0000005C
  PortfolioRelatedQueryFolderTypeCoversheet = 93, // 0x0000005D
  PortfolioScreenEntry = 94, // 0x0000005E
  PortfolioViewCoverSheet = 95, // 0x0000005F
  PortfolioViewRelatedQueryEntryForm = 96, // 0x00000060
  ReferenceType = 97, // 0x00000061
  RULE_DOC_ON_AN_Q_W_OUT_STAMP = 98, // 0x00000062
  RULE_USER_HAS_LIC = 99, // 0x00000063
  RULE_USER_HAS_SEC = 100, // 0x00000064
  Standard = 101, // 0x00000065
  UnitySelectorLaunch = 102, // 0x00000066
  ViewNoteCover = 103, // 0x00000067
  /// <summary>
  /// No built-in rule type (a task type ID that names none).
  /// </summary>
  Unknown = -1,
}
