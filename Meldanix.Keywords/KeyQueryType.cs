namespace Meldanix.Keywords
{
    /// <summary>
    /// Selects whether keyword queries target folders or documents.
    /// </summary>
    public enum KeyQueryType : long
    {
        Folder = 0L,

        Document = 1L,
        Contains = 2,
        Custom = 3,
        EqualTo = 4,
        Equality = 5,
        Exact = 6,
        ExactMatch = 7,
        Item = 8,
        MetaData = 9,
        Normal = 10,
        StandardKeywordQuery = 11,
        XFtsQuery = 12,
        eEqual = 13,
        KeyGroupWithKeywords = 14,
        SearchableFile = 15,
        DocumentType = 16,
        Firm = 17,
        DocumentKeys = Document,
        DocumentLister = Document,
        DocumentQuery = Document,
        FolderKeys = Folder,
        FolderKeywords = Folder,
        FolderQuery = Folder,
        DocType = DocumentType,
        // The full-text security filter's name for a document keyword record query.
        And = Document,
        // The Unity API's query records over all documents and all folders.
        AllDocument = Document,
        AllFolder = Folder,
        // The canvas query history's name for a full-text query.
        FullText = XFtsQuery,
        // The Canvas upload service's query of a document's keyword record.
        KeywordRecord = Document,
    }
}
