/*
 * Category names for EIS items, numbered 0 to 26 without gaps and, after None, in order of name
 * ignoring case.
 */
namespace Meldanix.Common.Core.Repository
{
    public enum EISCategoryName
    {
        /// <summary>
        /// None, at 0, is the value a default or unset EISCategoryName holds.
        /// </summary>
        None = 0,
        APITaskView = 1,
        Authenticate = 2,
        CustomQuery = 3,
        DocService = 4,
        Document = 5,
        DocumentRevision = 6,
        DocumentType = 7,
        EForm = 8,
        EISMessageItemType = 9,
        Event = 10,
        ImportProcess = 11,
        KeywordSet = 12,
        MessageItem = 13,
        ObjectAttributes = 14,
        OnRamp = 15,
        Property = 16,
        Repository_EISREPOSITORYOBJECTS = 17,
        Search = 18,
        SearchForDocuments = 19,
        srdoc = 20,
        UnityForm = 21,
        UnityScript = 22,
        UserSettings = 23,
        WorkFlow = 24,
        WorkView = 25,
        WorkViewObject = 26,
    }
}
