namespace Meldanix
{
    
    
    /// <summary>
    /// A Folder Type is a configurable container of keyword values.
    /// </summary>
    public  interface IFolderType : ICoreObject, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized, Meldanix.Keywords.IKeywordTypeContainer
    {
        
        /// <summary>
        /// System-generated unique ID for this folder type.
        /// </summary>
        long ID { get; }
        
        /// <summary>
        /// The keyword types that are allowed to be included as keywords in this folder.
        /// </summary>
        ICoreObjectList<Meldanix.Keywords.IKeywordType> KeywordTypes { get; }
        
        /// <summary>
        /// Creates a folder based on this folder type.
        /// </summary>
        /// <param name="session">The user session.</param>
        /// <returns>The resulting new folder.</returns>
        IFolder CreateFolder(ISession session);

        /// <summary>
        /// Use this API to get a HoldReason with given ID from the list of HoldReasons.  This API ignores the institutions of the given session.
        /// </summary>
        IHoldReason GetHoldReasonWhileIgnoringInstitutions(ISession session, long reasonID);

    }
}
