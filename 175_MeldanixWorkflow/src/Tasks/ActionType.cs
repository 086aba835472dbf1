namespace Meldanix.Workflow.Tasks
{
  /// <summary>
  /// The valid actions for a rule.
  /// </summary>
  public enum ActionType : long
  {
    /// <summary>
    /// Nothing selected. 
    /// </summary>
    None = 0L,
    /// <summary>
    /// Values are stored as longs, so never renumber them. Gaps in the numbering are intentional
    /// and must stay unused. The prefix groups each action by area.
    /// </summary>
    Key_AddKeywordToDocument = 1L,
    Key_AddKeywordToRelatedDocument = 2L,
    Doc_AddDocumentToOtherLifeCycle = 3L,
    Notify_SendNotification = 4L,
    Key_SetThisDocumentsKWToRelatedDocumentsKW = 7L,
    Key_SetRelatedDocumentsKWToThisDocumentsKW = 8L,
    Doc_TransitionThisDocument = 9L,
    Doc_TransitionRelatedDocument = 10L,
    Form_CreateNewForm = 11L,
    Doc_DeleteThisDocument = 12L,
    Doc_DeleteRelatedDocument = 13L,
    Notify_SendNotificationWithThisDocument = 14L,
    Notify_SendNotificationWithRelatedDocument = 15L,
    Doc_CreateNoteOnThisDocument = 16L,
    Doc_DeleteNoteOnThisDocument = 17L,
    Doc_PrintThisDocument = 18L,
    Doc_PrintRelatedDocument = 19L,
    Sys_ExecuteProgram = 20L,
    Form_DisplayHTMLFormForThisDocument = 22L,
    Form_DisplayHTMLFormForRelatedDocument = 23L,
    Key_DeleteKeywordOnThisDocument = 25L,
    Notify_DisplayMessageBox = 27L,
    Key_IncrementKeywordOnThisDocument = 28L,
    Key_DecrementKeywordOnThisDocument = 29L,
    Key_DeleteAllKeywordsOfCertainTypeOnThisDocument = 30L,
    Key_SetEntryToQueueDateSameAsKeyword = 31L,
    Key_DeleteKeywordOnRelatedDocument = 32L,
    Key_DeleteAllKeywordsOfCertainTypeOnRelatedDocument = 33L,
    Sys_DllExitCall = 34L,
    Doc_RemoveItemFromAllLifeCycles = 35L,
    Doc_RemoveRelatedItemFromAllLifeCycles = 36L,
    Doc_DisplayRelatedDocument = 37L,
    Doc_PushDocumentIntoCache = 38L,
    Sys_PurgeCache = 39L,
    Doc_PushRelatedDocumentIntoCache = 40L,
    Sys_RunScript = 42L,
    Doc_RemoveItemFromLifeCycle = 43L,
    Doc_AddRelatedDocumentToOtherLifeCycle = 46L,
    Doc_RemoveRelatedDocumentFromLifeCycle = 47L,
    Sys_CreateBatch = 48L,
    Doc_DisplayThisDocument = 49L,
    Sys_SetFolderAndTemplate = 50L,
    Sys_BreakProcessing = 51L,
    Doc_SetDocumentType = 52L,
    Key_SetKeywordToUserNameOnThisDocument = 53L,
    Sys_CreateServerJob = 54L,
    Doc_CheckOutThisDocument = 55L,
    Doc_CheckInThisDocument = 56L,
    Doc_CheckOutRelatedDocument = 57L,
    Doc_CheckInRelatedDocument = 64L,
    Sys_PromoteDiskGroup = 65L,
    Form_DisplayEFormForInput = 66L,
    Sys_RefreshDisplay = 67L,
    Key_IncrementKeywordOnRelatedDocument = 68L,
    Key_DecrementKeywordOnRelatedDocument = 69L,
    Key_StoreRelatedDocumentCountInKeyword = 70L,
    Key_CopyKeyword = 71L,
    Key_CopyKeywordFromRelatedDocument = 72L,
    Sys_UpdateDocumentRetentionStatus = 73L,
    Doc_ReloadKeywords = 80L,
    Doc_UpdateDocumentName = 81L,
    Sys_RunScriptWithoutDocument = 82L,
    Key_SetKeywordToUserNameOnRelatedDocument = 83L,
    Doc_ReIndexDocument = 84L,
    Key_AutofillKeywordSetOnThisDocument = 85L,
    Sys_AssignToUser = 86L,
    Sys_AssignRelatedDocumentToUser = 87L,
    Sys_RemoveUserAssignmentFromThisDocument = 88L,
    Sys_RemoveUserAssignmentFromRelatedDocument = 89L,
    Sys_RemoveAllUserAssignmentsFromThisDocument = 90L,
    Sys_RemoveAllUserAssignmentsFromRelatedDocument = 91L,
    Doc_SetDocumentTypeRelated = 92L,
    Doc_PrintBatch = 93L,
    Doc_SignCurrentDocument = 94L,
    Sys_CallWebServiceUsingSoapToolkit = 95L,
    Sys_CustomLogEntry = 96L,
    Key_ReplaceKeywordOnThisDocument = 97L,
    Doc_CreateWorkViewObjectFromDocument = 98L,
    Sys_ImportDocument = 99L,
    /// <summary>
    /// Begin and End mark the start and end of a keyword record; other keyword actions go between
    /// them.
    /// </summary>
    Key_BeginKeywordRecord = 100L,
    Key_EndKeywordRecord = 101L,
    Doc_ReloadItem = 102L,
    Doc_AssignDocumentToReadingGroup = 103L,
    Doc_AssignRelatedDocumentToReadingGroup = 104L,
    Sys_PurgeDocument = 106L,
    Notify_SendNotificationWithBatch = 107L,
    Doc_UpdateWorkViewObjectFromDocument = 108L,
    KeySet_SetAutoFillValue = 109L,
    KeySet_SetAutoFillValueFromKeyword = 110L,
    KeySet_SetKeywordValueFromAutoFillValue = 111L,
    KeySet_SetEntryToQueueDateEqualToAutoFillValue = 112L,
    Prop_SetPropertyValue = 113L,
    Prop_IncrementDecrementPropertyValue = 114L,
    Prop_SetPropertyToUserName = 115L,
    Prop_SetKeywordFromPropertyValue = 116L,
    Prop_StoreRelatedDocumentCountInProperty = 117L,
    Prop_CopyProperty = 118L,
    Prop_SetEntryToQueueDateSameAsPropertyValue = 119L,
    Key_CopyKeywordRecordsFromRelatedDocument = 120L,
    Key_CopyKeywordToRelatedDocument = 121L,
    Key_CopyKeywordRecordsToRelatedDocument = 122L,
    Doc_CopyDocument = 123L,
    Key_ReplaceKeywordOnRelatedDocument = 124L,
    Doc_SetDocumentPriority = 125L,
    Doc_SetDocumentPriorityRelated = 126L,
    Med_CreatePhysicianSignatureNote = 127L,
    Doc_SetRelatedItemsPriorityToThisItemsPriority = 128L,
    Key_CopyKeywordsToRelatedDocument = 129L,
    Key_CopyKeywordsFromRelatedDocument = 130L,
    Doc_CreateNoteOnRelatedDocument = 131L,
    Sys_ExcludeFromDocumentRetention = 132L,
    Sys_RemoveExclusionFromDocumentRetention = 133L,
    Doc_DeleteNoteOnRelatedDocument = 134L,
    Doc_StampVersion = 135L,
    Doc_DisplayFolderForDocument = 136L,
    Key_SetKeywordSameAsEntryToQueueDate = 138L,
    Doc_AutoFolderThisDocument = 139L,
    Doc_SendHL7Message = 140L,
    Doc_CreateSAPWorkItem = 141L,
    Doc_AutoFolderRelatedDocument = 142L,
    /// <summary>
    ///  This can only be executed in conjuction with the Key_DeleteKeywordOnThisDocument action
    /// because the data is stored in the attributes of the keyword.
    /// </summary>
    KeySet_DeleteAutoFillValue = 143L,
    /// <summary>
    /// These Prop actions copy values between properties and XML nodes.
    /// </summary>
    Prop_CopyXmlValueToProperty = 144L,
    Prop_CopyPropertyToXmlNode = 145L,
    Sys_PostEventOnManagedFolder = 146L,
    Sys_PlaceHoldOnManagedFolder = 147L,
    Sys_RemoveHoldOnManagedFolder = 148L,
    Sys_ComposeDocument = 149L,
    Med_AddToMedicalRecordChart = 150L,
    Prop_CopyEFormFieldToProperty = 151L,
    Prop_CopyPropertyToEFormField = 152L,
    Sys_ComposeImageDocument = 153L,
    Sys_RebalanceItem = 154L,
    Sys_DisplayURL = 155L,
    Doc_AddToContentSource = 156L,
    Doc_AddToContentSourceRelated = 157L,
    Sys_CreateCollaborationWorkspace = 158L,
    Sys_DisplayCustomInterface = 159L,
    Doc_QueueDocumentForOCRProcessing = 160L,
    Doc_QueueRelatedDocumentForOCRProcessing = 161L,
    Sys_SendWebRequest = 162L,
    KeySet_CreateAutoFillKeySetRecord = 163L,
    KeySet_CreateAutoFillKeySetRecordFromRelatedDocument = 164L,
    Doc_RemoveDocumentFromReadingGroup = 165L,
    Doc_RemoveRelatedDocumentFromReadingGroup = 166L,
    Sys_CallWebService = 167L,
    Doc_SplitDocument = 168L,
    Sys_RunUnityScript = 169L,
    Sys_RunUnityScriptOnRelated = 170L,
    Med_DisplayChartPop = 174L,
    /// <summary>
    /// Create Searchable PDF, variables[1] is a boolean stating if original image should be deleted.
    /// </summary>
    Doc_CreatePDFTiffFile = 175L,
    /// <summary>
    /// Create or update an Agenda item.
    /// </summary>
    Sys_CreateOrUpdateAgendaItem = 176L,
    /// <summary>
    /// Create a new SharePoint Subsite
    /// </summary>
    Sps_CreateSubSite = 177L,
    /// <summary>
    /// Add an owner to an assigned asset
    /// </summary>
    WF_TakeOwnership = 178L,
    /// <summary>
    /// Value 179 sits between the ownership actions at 178 and 180, so adding a value in this range
    /// means checking for gaps first.
    /// </summary>
    Prop_SetPropertyToExpression = 179L,
    WF_RemoveOwnership = 180L,
    /// <summary>
    /// Reserved for add-in actions.
    /// </summary> 
    AddIn = 10000L
  }
}
