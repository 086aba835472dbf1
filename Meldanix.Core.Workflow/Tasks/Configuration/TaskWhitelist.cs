/*
 * Builds a fixed set of task type IDs for workflow actions and rules the first time the class is
 * used, and then answers whether a given Guid is in that set. The static constructor creates the
 * HashSet and fills it through two private AddToWhitelist overloads. One takes a Guid directly and
 * the other parses a GUID string, so IDs read from Service type members and literal strings can be
 * mixed freely. After construction no code in the class changes the set, so IsWhitelisted only
 * performs a membership test. Because all filling happens inside the type initializer, one string
 * that fails to parse makes the whole class unusable rather than just dropping that entry.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds no instance state; every caller in the assembly sees the same single static set, so an
    /// ID added here is accepted everywhere IsWhitelisted is consulted.
    /// </summary>
    internal static class TaskWhitelist
    {
        /// <summary>
        /// The readonly modifier only stops the field from being pointed at another set; the
        /// contents are still filled by Add calls, and only code inside this class can reach the
        /// field because it is private.
        /// </summary>
        private static readonly HashSet<Guid> _whitelist;

        /// <summary>
        /// The runtime runs this once, before the first access to any static member of the class,
        /// so the full set already exists when the first IsWhitelisted call reads it. The parsing
        /// cost of every literal string is paid at that moment and never again. If any statement
        /// here throws, the runtime wraps the exception in a TypeInitializationException, and every
        /// later use of TaskWhitelist fails the same way.
        /// </summary>
        static TaskWhitelist()
        {
            // The set must be created before the first AddToWhitelist call. Both overloads call
            // Add on this field, so any add made before this assignment would hit a null reference
            // and abort type initialization.
            _whitelist = new HashSet<Guid>();

            // Actions
            AddToWhitelist(Foundation.Actions.Service.ActionTypeID);
            // Each call binds to the Guid or the string overload based on the compile-time type of
            // its argument. Either way, exactly one Guid value ends up in the same set, so entries
            // written as members and entries written as literals are indistinguishable after this
            // point.
            AddToWhitelist(Foundation.Actions.AddItemToOtherLifeCycle.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.AddKeyword.Service.ActionTypeID);
            // This is the first literal in the block. It goes through the string overload and is
            // parsed by the Guid constructor here, during type initialization, not at lookup time.
            AddToWhitelist("F55138EB-FEA8-4559-BA9C-22370B186A76");
            AddToWhitelist(Foundation.Actions.AddToMedicalRecordChart.Service.ActionTypeID);
            AddToWhitelist("44D102B9-7A37-4E1B-AB91-37B08B7E0E82");
            AddToWhitelist(Foundation.Actions.AssignToUser.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.AutofillKeywordSet.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.AutoFolderDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.BeginKeywordRecord.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.BreakProcessing.Service.ActionTypeID);
            AddToWhitelist("31C47777-3F26-4A54-B175-2D896D6095DF");
            AddToWhitelist(Foundation.Actions.CallWCFService.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CallWebService.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CallWebServiceUsingSOAPToolkit.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CheckInDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CheckOutDocument.Service.ActionTypeID);
            AddToWhitelist("CF884964-A1CF-4D1D-8E4E-BDD2C622F0DF");
            AddToWhitelist(Foundation.Actions.ComposeImageDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyKeyword.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyKeywordFromRelatedDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyKeywordRecord.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyKeywordRecordsFromRelatedDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyKeywordRecordsToRelatedDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyKeywordsFromOrToRelatedDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyKeywordToRelatedDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CopyProperty.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CreateAutofillKeySetRecord.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CreateBatch.Service.ActionTypeID);
            // Guid parsing ignores the case of hex digits, so a string with a lowercase letter
            // such as this one yields the same value as its all-uppercase form. A lookup with
            // either spelling therefore matches this entry.
            AddToWhitelist("303E5F8A-9FFE-493e-A342-FA5CC578AABF");
            AddToWhitelist(Foundation.Actions.CreateNote.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CreatePDFTiffFile.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CreatePhysicianSignatureNote.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CreateServerJob.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.CustomLogEntry.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DeleteAllKeywordsOfCertainType.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DeleteAutoFillValue.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DeleteDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DeleteKeyword.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DeleteKeywordRecord.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DeleteNote.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DisplayChartPop.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DisplayCustomInterface.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DisplayDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DisplayEFormForInput.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DisplayFolderForDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DisplayMessageBox.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DisplayURL.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.DLLExitCall.Service.ActionTypeID);
            AddToWhitelist("74E8D657-FBB2-4A3D-B181-D1A96DCC17C3");
            AddToWhitelist(Foundation.Actions.EndKeywordRecord.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.ExecuteProgram.Service.ActionTypeID);
            AddToWhitelist("07FC408C-B07C-4A8A-80ED-52B9CF7BA0A4");
            AddToWhitelist(Foundation.Actions.ImportDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.IncrementDecrementKeyword.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.IncrementDecrementPropertyValue.Service.ActionTypeID);
            AddToWhitelist("5483D14A-2629-4576-A688-CA33272987F3");
            AddToWhitelist(Foundation.Actions.PlaceHoldOnManagedFolder.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.PostEventOnManagedFolder.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.PrintBatch.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.PrintDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.PromoteDiskGroup.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.PurgeCache.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.PurgeDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.PushDocumentIntoCache.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.RebalanceItem.Service.ActionTypeID);
            AddToWhitelist("E8E90A23-BC8B-4CDC-B6B2-F4AE13E730DB");
            AddToWhitelist(Foundation.Actions.RefreshDisplay.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.ReIndexDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.ReloadItem.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.ReloadKeywords.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.RemoveItemFromAllLifeCycles.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.RemoveItemFromLifeCycle.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.RemoveHoldOnManagedFolder.Service.ActionTypeID);
            AddToWhitelist("AA9BF830-CD82-4812-8319-2131B7026C81");
            AddToWhitelist(Foundation.Actions.RemoveUserAssignment.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.ReplaceKeyword.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.RunScript.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.RunUnityScript.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SendWebRequest.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetAutofillValue.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetAutoFillValueFromKeyword.Service.ActionTypeID);
            // Mixed-case strings like this one are parsed to the same Guid as their uppercase
            // form. Lookups never compare text, only the parsed 128-bit value.
            AddToWhitelist("FD4F1931-78B7-4d90-A453-9BB6FE28638F");
            AddToWhitelist(Foundation.Actions.SetPriorityOnItem.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetDocumentType.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetEntryToQueueDateEqualToAutoFillValue.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetEntryToQueueDateSameAsKeyword.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetEntryToQueueDateSameAsPropertyValue.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetFolderAndTemplate.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetKeywordFromPropertyValue.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetKeywordSameAsEntryToQueueDate.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetKeywordToUserName.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetKeywordValueFromAutoFillValue.Service.ActionTypeID);
            AddToWhitelist("9C87DF59-2D85-4D19-8B41-5408BA493291");
            AddToWhitelist("0EB277DB-2E87-4107-9954-810D60B908BB");
            AddToWhitelist(Foundation.Actions.SetPropertyToExpression.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetPropertyValue.Service.ActionTypeID);
            AddToWhitelist("C6B1284C-FDDC-446C-9BFF-52B82945CE61");
            AddToWhitelist("5E316CB3-F1BF-413D-A7C5-575FDD86215D");
            AddToWhitelist(Foundation.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetRelDocKWToThisDocKW.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SetThisDocKWToRelDocKW.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.SplitDocument.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.StampVersion.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.StoreRelatedDocumentCount.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.StoreRelatedDocumentCountInProperty.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.TransitionItem.Service.ActionTypeID);
            AddToWhitelist(Foundation.Actions.UpdateDocumentName.Service.ActionTypeID);
            AddToWhitelist("4E5DECDA-E2F4-4545-BEAE-E2C4E651123C");
            AddToWhitelist("79147C0B-832B-4353-8011-5C72BE201E04");
            AddToWhitelist("4AE46035-AC22-4864-8533-F58372D44535");
            AddToWhitelist(Foundation.Actions.CallRestAPI.Service.ActionTypeID);
            AddToWhitelist("5848E51D-7C7D-45C6-AAFC-8364C948DBD3");

            // Rules
            AddToWhitelist(Foundation.Rules.Service.RuleTypeID);
            // Rule type IDs go into the same set as the action type IDs above. IsWhitelisted
            // cannot tell an action ID from a rule ID, and accepts a Guid if it appears in either
            // group.
            AddToWhitelist(Foundation.Rules.AuditSample.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.AutoFillRowExists.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckAutoFillValue.Service.RuleTypeID);
            AddToWhitelist("5405C514-5DF8-49B8-B82F-B162CC332889");
            AddToWhitelist(Foundation.Rules.CheckDateAutoFillValue.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckDateKeyword.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckDatePropertyValue.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckDocumentCountForQueue.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckDocumentType.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckDocumentTypeGroup.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckKeywordValue.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckLastExecutionResult.Service.RuleTypeID);
            AddToWhitelist("288CC34E-6959-457E-B7F6-10B6610E471A");
            AddToWhitelist(Foundation.Rules.CheckPriority.Service.RuleTypeID);
            AddToWhitelist("50E0F73C-E3C8-4C48-990A-6D9E48548706");
            AddToWhitelist(Foundation.Rules.CompareKeywordValuesForThisAndRelatedDocument.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckPropertyValue.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CompareTwoKeywords.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.DLLExitCall.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.DocumentAssignedToUser.Service.RuleTypeID);
            AddToWhitelist("58170F67-FC48-42EB-9D58-113A46EB035C");
            AddToWhitelist(Foundation.Rules.ExecutedIn.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.IsFirstOrLastItem.Service.RuleTypeID);
            AddToWhitelist("A1662401-E66F-4ED6-A056-15666F407B1C");
            AddToWhitelist(Foundation.Rules.ItemHasBeenInLifeCycle.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.ItemHasBeenInQueue.Service.RuleTypeID);
            AddToWhitelist("44A8A271-093C-4900-AEC4-2B445E3E2BEB");
            AddToWhitelist(Foundation.Rules.ItemInLifeCycle.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.ItemInQueue.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.ItemInWorkflow.Service.RuleTypeID);
            AddToWhitelist("8E248BC8-F5F2-4187-BEFB-CE065A35D8CA");
            AddToWhitelist(Foundation.Rules.KeywordValueExists.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.NoteExists.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.PromptUserWithQuestionBox.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.PropertyExists.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.RelatedFolderContainsDocuments.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.RelatedItemDoesNotExist.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.RelatedItemExists.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.CheckDocumentFileFormat.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.RunScript.Service.RuleTypeID);
            AddToWhitelist(Foundation.Rules.RunUnityScript.Service.RuleTypeID);
            AddToWhitelist("A357FC70-499E-4627-B25B-4BDD9AA617C5");
            AddToWhitelist("B004E81B-086B-46b6-AF79-870E055B2CCA");
            AddToWhitelist("FD45DB08-AD85-4908-B110-31FE296D7403");
            AddToWhitelist(Foundation.Rules.CompareTwoProperties.Service.RuleTypeID);
            AddToWhitelist("2C5DDFA9-25A0-4014-8747-A71AD3C550FE");
            AddToWhitelist("BCBE0E82-0CB9-45FD-B138-4BBA9379612C");

            // AgendaManager
            AddToWhitelist(AgendaManager.Actions.CreateOrUpdateAgendaItem.Service.ActionTypeID);
            // The set keeps no record of which module or group added an ID. The grouping by module
            // only organizes these lines for reading and has no effect on how IsWhitelisted
            // answers.
            AddToWhitelist("698FD78A-FC88-41E1-8E99-83792626A871");
            AddToWhitelist("7F792594-B1D1-4AFC-A27C-80DBC05D9C14");
            AddToWhitelist("735B897E-33B5-4CD3-9D0E-A415D8A027CE");
            AddToWhitelist("6725B695-467E-4871-95D3-BFE5906F6A8D");
            AddToWhitelist("BDC5E682-D856-4C36-AAFA-69782AAA09B7");

            // Capture
            AddToWhitelist(Capture.Actions.QueueDocumentForOCRProcessing.Service.ActionTypeID);
            // A literal string and a Service member that hold the same 128-bit value collapse into
            // one entry. Listing the same ID once each way does not change the result of any
            // lookup.
            AddToWhitelist("5014085E-B2ED-4828-9DEA-59136F6781EC");
            AddToWhitelist("E746FC55-4C02-4794-B3FE-06B29CE8EDEA");
            AddToWhitelist("91580E5A-24A3-4C06-AAB9-EFFC9DA55CCB");
            AddToWhitelist("15BF1A7D-B8E3-4828-84D2-7A8C58F459A8");
            AddToWhitelist("B985173D-0CEF-49C6-AE2B-90B8FAA6E2CD");
            AddToWhitelist("933BAE36-69E1-4643-91A3-A58F90F7B5DC");
            AddToWhitelist("9C01DB4B-DBF0-46EB-8A70-431AF9D3122A");

            // Collaboration
            AddToWhitelist(Collaboration.Actions.CreateCollaborationWorkspace.Service.ActionTypeID);
            AddToWhitelist("6DF330C3-470F-41FF-8CC3-C0A9A931F145");

            // DigitalSignatures
            AddToWhitelist(DigitalSignatures.Actions.SignDocument.Service.ActionTypeID);
            // IDs from other modules' action and rule types join the same flat set as the
            // Foundation entries. A caller passing any of these Guids gets true without naming the
            // module.
            AddToWhitelist(DigitalSignatures.Rules.DocumentWasSignedByUser.Service.RuleTypeID);
            AddToWhitelist(DigitalSignatures.Rules.SignatureIsValidOnDocument.Service.RuleTypeID);

            // DKT
            AddToWhitelist(DKT.Actions.AssignDocumentToReadingGroup.Service.ActionTypeID);
            AddToWhitelist(DKT.Actions.RemoveDocumentFromReadingGroup.Service.ActionTypeID);
            AddToWhitelist(DKT.Rules.DocumentAssignedToReadingGroup.Service.RuleTypeID);

            // DocumentComposition
            AddToWhitelist(DocumentComposition.Actions.ComposeDocument.Service.ActionTypeID);
            AddToWhitelist("B07EF26A-D1E0-4003-91B4-CD4857269D38");

            // DocumentRetention
            AddToWhitelist(DocumentRetention.Actions.RemoveExclusionFromDocumentRetention.Service.ActionTypeID);
            AddToWhitelist(DocumentRetention.Actions.ExcludeFromDocumentRetention.Service.ActionTypeID);
            AddToWhitelist(DocumentRetention.Actions.UpdateDocumentRetentionStatus.Service.ActionTypeID);
            AddToWhitelist("C5C9AC2A-75AD-43DC-B18F-43DECC55D9C8");
            AddToWhitelist("06A72164-397C-46CE-9A57-FEC50A66C3A3");
            AddToWhitelist("5E95089F-4A9F-4B24-AD56-05E7F6B66D6A");

            // EForms
            AddToWhitelist(EForms.Actions.CreateEForm.Service.ActionTypeID);
            AddToWhitelist(EForms.Actions.DisplayHTMLForm.Service.ActionTypeID);
            AddToWhitelist("E6B58E1F-0E22-4BEF-B8B3-0D5FE9BB8A2D");
            AddToWhitelist("70D58E83-BE67-4B87-8F18-52709B37647B");
            AddToWhitelist("15A21D55-4F93-4681-AF08-53BD0D1CF0DC");
            AddToWhitelist("C5DA0E58-B9C2-4B49-B4E3-E253833C07ED");
            AddToWhitelist("46091DAE-4E8D-4412-AD73-1AE14BA84A98");
            AddToWhitelist("AC384B0E-884D-4F5A-AF44-A6C9B3732166");
            AddToWhitelist("B63BD6C3-B3B0-4D80-B158-A6920EC0F8A7");
            AddToWhitelist("37D4BB7B-B629-442D-85F3-B6E82C3EB18F");
            AddToWhitelist("9B2B879E-8378-4B3C-9351-F69CB47F953D");
            AddToWhitelist("60FE9CA6-8951-461B-90ED-4599CC18DBE2");
            AddToWhitelist("4B3C15D2-3601-42D3-A1C5-41B95A5EBA2C");
            AddToWhitelist("83C46D8C-A884-44F2-BD1B-14D32EA03D8B");
            AddToWhitelist("676ED8BD-6A77-435A-8DF9-AC8A228FCFB7");
            AddToWhitelist("2F0E93DC-A9C7-42F4-B84C-3E07473974F0");
            AddToWhitelist("6F485F14-2D3F-40EF-9E2C-3E997E806737");
            AddToWhitelist("01697106-7046-4D75-AB97-2BC5493FAF70");
            AddToWhitelist("81414358-88A7-457A-BAEE-4DCD43AA31D5");
            AddToWhitelist("F6BB3106-B4FC-4429-A3B3-61A405FA3708");
            AddToWhitelist("5D876113-F471-4FD0-AE76-C9060192C609");
            AddToWhitelist("49C0D4A8-75F2-41E6-B9DD-6717729F2FE1");
            AddToWhitelist("7B8EE0A2-DD10-41F8-915D-8E82E3F71CC8");
            AddToWhitelist("9A3A1A42-672B-4B37-8751-7453C6EACE33");
            AddToWhitelist("742EFA1A-D7A0-4ADF-91A9-D23034E8117D");
            AddToWhitelist("5CE55B59-E314-49BB-92F1-FE86186F8695");
            AddToWhitelist("7CB7022F-08F3-430D-9C45-1EF5A91FF6D6");
            AddToWhitelist("EF167249-74A6-4B44-BA20-2D8989D6B09E");
            AddToWhitelist("D20E7DD3-D997-48AC-8337-8DE1D37CA905");
            AddToWhitelist("9A84C144-1BCD-474D-92EE-47D4F4BA1369");
            AddToWhitelist("C2A8061B-A878-4DD2-8383-E68AA84230FD");
            AddToWhitelist("8F2F1474-843A-4E48-B125-908161DFC7C0");

            // Epic
            AddToWhitelist(Epic.Actions.LaunchLinkDocumentActivities.Service.ActionTypeID);
            AddToWhitelist("4AB85115-9A2D-417A-B40C-0958A74D2E05");
            AddToWhitelist("E5BD8DFD-56F7-4591-B34B-573B28FB712C");
            AddToWhitelist("9EC4212C-0227-4531-AF34-54FB10689F60");
            AddToWhitelist("CC81827C-652E-4DE8-9FE2-B18EEA82AFFD");
            AddToWhitelist("64989DD9-C531-49FF-A2DA-A4B8BAEB56CF");
            AddToWhitelist("406389B6-AAB4-4CEA-AB55-94835AC78260");
            AddToWhitelist("292F4F24-9A3B-4616-9969-1C3E59275F51");
            AddToWhitelist("0C569A17-71D3-4AE6-A0EB-152C97A2E981");
            AddToWhitelist("E28E6DFA-657B-423F-9850-5B8E24F29968");
            AddToWhitelist("00082FF3-65F3-483E-B15D-E90769ED79DB");
            AddToWhitelist("45CF63A2-AB10-49A8-A285-97FFBA8487DE");
            AddToWhitelist("CC0BDA56-70FE-4318-9672-F1917E8135DF");
            AddToWhitelist("C63C1D41-8D2F-497C-9BE5-22348CE96020");
            AddToWhitelist("864A99B6-6BA5-45DE-BA80-75C51D855DFA");
            AddToWhitelist("95AB78D4-00E5-4605-9226-47E6C735BDA3");
            AddToWhitelist("17811FEB-979E-447D-85E8-9D11474502F2");

            // HL7
            AddToWhitelist(HL7.Actions.SendHL7Message.Service.ActionTypeID);
            AddToWhitelist("9D7BD137-8C5B-4EE6-8720-A78C35DBFB1B");
            // This string is entirely lowercase. Because Guid parsing is case-insensitive for hex
            // digits, a lookup with the uppercase form of the same ID still returns true.
            AddToWhitelist("ce551446-d61f-431e-803c-02a57dae37fa");
            AddToWhitelist("C5D9AA0D-687E-4E55-9734-B35BCE94E7B1");
            AddToWhitelist("293BE01F-29F1-443E-B63F-80B2E8784391");
            AddToWhitelist("B172C8B4-9C66-48CD-AC77-C0D332D6FFE5");

            // MedicalChart
            AddToWhitelist(MedicalChart.Rules.CheckChartData.Service.RuleTypeID);
            AddToWhitelist(MedicalChart.Rules.CheckDateData.Service.RuleTypeID);
            AddToWhitelist(MedicalChart.Rules.DocTypeExistsOnChart.Service.RuleTypeID);
            AddToWhitelist("0B593F8A-6108-468A-8CB3-9A9B2C7F5AB7");
            AddToWhitelist("FB63A04C-D183-4863-B26B-CC668D1A28AA");
            AddToWhitelist("F16FDC58-C3DF-453E-B30A-66B03CC626BC");
            AddToWhitelist("C7C76D89-0BF4-4635-BF71-9FDACAF4887A");
            AddToWhitelist("4FC69A42-58AF-47E8-88BB-AC10AC297944");
            AddToWhitelist("C53A0FAA-99FE-4411-ACFC-A2F6581B02AC");
            AddToWhitelist("898E63A5-BE2D-4DE8-A7C4-14CB9E52E786");
            AddToWhitelist("50291716-850A-4344-9EED-04E540EA4F7B");
            AddToWhitelist("2092E81D-D66E-4E6F-ACED-CF971B00FF55");

            // SAP
            AddToWhitelist(SAP.Actions.CreateSAPWorkItem.Service.ActionTypeID);
            AddToWhitelist("BF3F830B-822A-42EA-9D36-60386C12AC86");
            AddToWhitelist("C903D63B-0373-4D24-8F90-A0EAF9911E71");
            AddToWhitelist("D31AE868-9F0C-4C11-8416-49C649CCEAA8");
            AddToWhitelist("39404A8F-6F01-4994-94E8-3956DB833560");
            AddToWhitelist("E4EC31AA-343E-469D-97AD-2190C9130587");

            // SharePoint
            AddToWhitelist(SharePoint.Actions.AddToContentSource.Service.ActionTypeID);
            AddToWhitelist(SharePoint.Actions.CreateSharePointSite.Service.ActionTypeID);
            AddToWhitelist("1641B06D-FA12-4DD0-82B0-B69C986E2092");
            AddToWhitelist("F47FF6F6-0421-49FC-9070-059BABD1A8B3");
            AddToWhitelist("DD8F59EF-156F-4B31-83A0-47620A21C0AA");
            AddToWhitelist("0F5A419C-F715-4BC5-B4BD-5B35747370EB");
            AddToWhitelist("F9A74B03-F66E-4C05-9140-C8B115F90A52");
            AddToWhitelist("663CDC6D-6A0D-4432-9D51-51339820B239");
            AddToWhitelist("535C1F18-980D-47D9-9F66-51261AE09DED");
            AddToWhitelist("C7E27118-64F9-4530-9BF4-A415D7D73032");
            AddToWhitelist("9220D3F8-9D59-453F-8AC4-F7C48B312A51");
            AddToWhitelist("925703E4-6B6B-4EBD-91EB-CF3D24FFF43B");
            AddToWhitelist("511A6562-AB27-40D2-886B-362269F043C4");
            AddToWhitelist("637DCEEC-7322-46F5-9B5C-03A6C1E9F570");
            AddToWhitelist("94308261-ADB2-4E47-B374-34BCBC3E1FBF");
            AddToWhitelist("9997C194-5F45-49F5-A4FE-46A30C276A28");
            AddToWhitelist("B980DA76-863D-4A57-9F55-542E3E93B827");
            AddToWhitelist("86AA663F-1B8A-4E5F-ADD0-7C4A6B40C47A");
            AddToWhitelist("6D5811F2-B62E-4908-A95B-989EF6B41215");
            AddToWhitelist("158CFCFF-F52D-4757-BEF5-1D3DE3172645");
            AddToWhitelist("FF82A7F6-4CEE-4919-8DD0-61E7308F444F");
            AddToWhitelist("386E1FE7-6502-4B85-8E92-2A9D130BCFA8");
            AddToWhitelist("066A2707-4BB1-4A08-A631-4055466F8194");
            AddToWhitelist("AE84F839-2C1A-4DE6-8237-3F884627D546");
            AddToWhitelist("9BA94178-C4BD-4BF6-A665-A3888B4E2324");
            AddToWhitelist("1AF44CC9-6BC7-4B22-A5D8-2B5D9740E7C4");
            AddToWhitelist("138DC3B2-FF3C-4B25-9CA3-6899C17FC424");
            AddToWhitelist("0A7F393E-0500-4915-8C52-3D9CB59D5D5E");

            // Notifications
            AddToWhitelist(Notifications.Actions.SendNotification.Service.ActionTypeID);
            AddToWhitelist("EDDF50AF-5BFB-42BE-ACB6-CA66E317423A");
            AddToWhitelist("E5193E9B-7E28-4EFB-B491-BD784E4B9FE6");
            AddToWhitelist("F7869B36-1031-48B2-9453-5D7BDCF0EFD5");
            AddToWhitelist("B20BE737-43CA-4940-86B9-963465342410");
            AddToWhitelist("348F56BB-DB02-42BB-99D4-010C032C6967");
            AddToWhitelist("1FF19BB7-8422-477B-9F23-6EEE1FDCD4F8");

            // WorkView
            AddToWhitelist(WorkView.Actions.CreateWorkViewObjectFromDocument.Service.ActionTypeID);
            AddToWhitelist("45BAA8DC-69B5-4527-8AE8-1F7F37AF1D0D");
            AddToWhitelist("CA8C2181-CA02-4C74-9C93-9115612BA22D");
            AddToWhitelist("914A7407-461D-4918-A997-1AD9B485D796");
            AddToWhitelist("D7289F32-977D-47B2-AA53-C7D87B18F973");
            AddToWhitelist("21A363DE-9997-4574-A726-95AF83E20BD9");
            // This string equals the one on the line above. HashSet.Add returns false for a value
            // already present and leaves the set unchanged, and that return value is ignored here,
            // so the set holds this ID once.
            AddToWhitelist("21A363DE-9997-4574-A726-95AF83E20BD9");
            AddToWhitelist("54C32805-D1A3-473A-9E78-C867F3BE27E0");
            AddToWhitelist("57ED3767-A9F9-4466-A3D5-64A21E233992");
            AddToWhitelist("436F6157-BAE9-416A-8EB7-6CD8FEB3629D");
            AddToWhitelist("E5E6DD86-AD55-4F10-859F-7465286E67BB");
            AddToWhitelist("060049F0-DF72-45E4-881B-9CC658F811CE");
            AddToWhitelist(WorkView.Actions.UpdateWorkViewObjectFromDocument.Service.ActionTypeID);
            AddToWhitelist("FAC72C0A-BFE2-4F52-BEEA-6B0EC010C23C");
            AddToWhitelist("BF3B084F-1F59-4083-BECE-0BC1FDC544F0");
            AddToWhitelist("2228FF0A-4AAA-4A27-950D-F32029290C34");
            AddToWhitelist("AC8EFD24-C26A-4A88-B5C6-3C2E3FC0B460");
            AddToWhitelist("87725AF9-CE16-4F29-8657-11F56AC34694");
            AddToWhitelist("E0BB3CCA-99E6-4231-8F6F-14C26A47E925");
            AddToWhitelist(WorkView.Rules.WorkViewObjectExists.Service.RuleTypeID);
            AddToWhitelist("76EC1495-35F8-4E6C-8302-F3CC9FFC2E2B");
            AddToWhitelist("28805DE7-53E9-4EDD-94FD-8D89D3141B4F");
            AddToWhitelist("4A8AF7BC-9683-4136-AD82-7C3F9792C79D");
            AddToWhitelist("757BDB1F-C5C3-4EF6-872B-01D55822730B");
            AddToWhitelist("A73BEFD3-3411-4DE2-BCD5-2DA74013D153");
            AddToWhitelist("5933A449-2401-4851-9384-8A8B93C58E44");
            AddToWhitelist("E894AF82-E89B-40D9-8E11-37852BB4032A");
            AddToWhitelist("8914899F-9ED2-4454-A8BC-9986B9C8DA22");
            AddToWhitelist("5593458C-552D-4162-A42B-94F7386788AE");
            // Entries can be added in any order. A HashSet keeps no order, so placing a new ID at
            // the end or inside its module group makes no difference to IsWhitelisted.
            AddToWhitelist("100A5DD9-AC4D-4F92-9341-13F1F7AF7E6D");
        }

        /// <summary>
        /// Adds the value as given, with no parsing step. Adding a Guid that is already present
        /// leaves the set unchanged, because HashSet.Add simply returns false, which is discarded.
        /// </summary>
        private static void AddToWhitelist(Guid id)
        {
            _whitelist.Add(id);
        }

        /// <summary>
        /// Parses the text with the Guid constructor before adding it. A null string throws
        /// ArgumentNullException and a malformed one throws FormatException. Since the only calls
        /// come from the static constructor, either exception surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static void AddToWhitelist(string id)
        {
            _whitelist.Add(new Guid(id));
        }

        /// <summary>
        /// Returns true only for a Guid added in the static constructor. Anything else, including
        /// IDs of task types that exist but were never listed, returns false. For example,
        /// IsWhitelisted(new Guid("CE551446-D61F-431E-803C-02A57DAE37FA")) returns true, because
        /// that value was added from its lowercase spelling.
        /// </summary>
        public static bool IsWhitelisted(Guid id)
        {
            // Contains hashes the Guid and compares it with the default Guid equality over all 128
            // bits, so the lookup does not grow with the number of entries. No method modifies the
            // set after the static constructor finishes, so this line only ever reads it.
            return _whitelist.Contains(id);
        }
    }
}
