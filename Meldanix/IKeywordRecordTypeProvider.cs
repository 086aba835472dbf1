namespace Meldanix
{
    using Meldanix.Keywords;
    
    
    /// <summary>
    /// Collection of Library.ClientObjects.KeywordRecordType.
    /// </summary>
    public  interface IKeywordRecordTypeProvider
    {
        
        /// <summary>
        /// Collection of Library.ClientObjects.KeywordRecordType that the current user has access to.
        /// </summary>
        ICoreObjectList<Meldanix.Keywords.IKeywordRecordType> KeywordRecordTypes { get; }
        /// <summary>
        /// Pairings of document types and keyword groups, already in sorted order.
        /// </summary>
        IDocumentTypeXKeywordGroupList DocumentTypesXKeywordGroupsSorted { get; }
        
        IFolderTypeXKeywordGroupList FolderTypesXKeywordGroupsSorted { get; }
    }
}
