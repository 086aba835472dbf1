/*
 * Numbers the integration actions as long values. Alias names reuse a primary member's value, so
 * converting such a number back may show either name. For example, ExecuteScript and
 * ExecuteAdHocTask both equal Execute, which is 5.
 */
namespace Meldanix.Integrations.Server
{
    public enum EISActionType : long
    {
        None = 0,
        Create = 1,
        Read = 2,
        Update = 3,
        //Get the config of an object
        Get = 7,
        /// <summary>
        /// Values do not follow declaration order: Get, listed above, is 7 while Delete is 4.
        /// </summary>
        Delete = 4,
        Execute = 5,
        ExecuteSimpleQuery = 6,
        Archive = 8,
        OnDocChanged = 9,
        DocumentUrl = 10,
        DocumentBytes = 11,
        Compose = 12,
        ExecuteDispColQuery = 13,
        ExecuteFilter = 14,
        DequeueMessage = 15,
        OnMessageRecieved = 16,
        UpdateMessageStatus = 17,
        SubmitMessageItem = 18,
        SubmitMessageItemAsPayload = 19,
        SubmitNonXmlMessageItem = 20,
        Upsert = 21,
        // Names the Web Services Publishing handlers (part 061) use for the values above
        Insert = Create,
        /// <summary>
        /// Index and ReadDocumentAction both alias Read, which is 2.
        /// </summary>
        Index = Read,
        ReadDocumentAction = Read,
        UpdateKeywordsAction = Update,
        ArchiveDocumentAction = Archive,
        RequestDocumentURLAction = DocumentUrl,
        RequestDocumentBytesAction = DocumentBytes,
        ExecuteCustomQueryDocuments = ExecuteSimpleQuery,
        ExecuteCustomQueryDocumentsAndDisplayColumns = ExecuteDispColQuery,
        ExecuteScript = Execute,
        ExecuteAdHocTask = Execute,
        /// <summary>
        /// CompleteAction shares 18 with SubmitMessageItem.
        /// </summary>
        CompleteAction = SubmitMessageItem,
        SubmitMessageItemTyped = SubmitMessageItemAsPayload,
    }
}
