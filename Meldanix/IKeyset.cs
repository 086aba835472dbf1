namespace Meldanix
{
    using Meldanix.Keywords;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Represents a database table (keyset) for autofilling and lookups of relational data.
    /// </summary>
    public interface IKeyset : ICoreObject, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {
        
        /// <summary>
        /// The keyword type ID of the primary keyword in this dataset.
        /// </summary>
        long PrimaryKeywordTypeID { get; }
        
        /// <summary>
        /// The keyword types of all keywords that are used by this keyset.
        /// </summary>
        ICoreObjectList<Meldanix.Keywords.IKeywordType> KeywordTypes { get; }
        
        /// <summary>
        /// Return all matches when autocompleting a value.
        /// </summary>
        bool ExpandAllMatches { get; }
        
        /// <summary>
        /// Allows the clients to select multiple key values when autocompletion is involved.
        /// </summary>
        bool AllowMultipleSelect { get; }
        
        /// <summary>
        /// False if the keyset is a derived type.
        /// </summary>
        bool External { get; }
        
        /// <summary>
        /// True if the keyset is a standard keyset.
        /// </summary>
        bool Standard { get; }
        
        /// <summary>
        /// True if the keyset is used for medical based autofill.
        /// </summary>
        bool MedicalBased { get; }
        
        /// <summary>
        /// True if the keyset is used for FHIR based autofill.
        /// </summary>
        bool FHIRBased { get; }
        
        /// <summary>
        /// Return the set of entries of this keyset that match the given keyword's value parsed as a name filter.
        /// </summary>
        IKeysetDataResults FindData(ISession session, Meldanix.Keywords.IKeyword keyword);
        
        /// <summary>
        /// Return the set of entries of this keyset that match the given string.
        /// </summary>
        IKeysetDataResults FindData(ISession session, string value);
        
        /// <summary>
        /// Return the set of entries of this keyset that match the given list of keywords.
        /// </summary>
        IKeysetDataResults FindData(ISession session, System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeyword> keywordList, bool useWildCards);
        
        /// <summary>
        /// Return a specific entry in the table given its keyset data number.
        /// </summary>
        IKeysetDataResults FindData(ISession session, long keysetDataNum);
        
        /// <summary>
        /// Returns a new KeysetData object that can be used to insert, or write, an entry to the keyset table.
        /// </summary>
        IKeysetData CreateKeysetData(ISession session);
        
        /// <summary>
        /// Deletes the specified database entry from the keyset table.
        /// </summary>
        bool DeleteKeysetData(ISession session, IKeysetData ksd);
    }
}
