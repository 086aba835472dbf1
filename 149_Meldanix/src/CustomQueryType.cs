namespace Meldanix
{
    public enum CustomQueryType : long
    {
        /// <summary>
        /// Each HTML variant is a separate value and is not a flag added to its base type.
        /// </summary>
        DocumentType = 1,
        DocumentTypeGroup = 2,
        Keyword = 3,
        Custom = 4,
        HTMLDocumentType = 5,
        HTMLDocumentTypeGroup = 6,
        HTMLKeyword = 7,
        FolderType = 8,
        HTMLFolderType = 9,
        FullText = 10,
        HTMLFullText = 11,
        UserDefined = 12
    }
}
