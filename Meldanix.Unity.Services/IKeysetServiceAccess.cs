/*
 * Creates, reads, updates, deletes and expands keyset data for a keyset given by ID, working in
 * terms of keywords.
 */
namespace Meldanix.Unity.Services
{
    internal interface IKeysetServiceAccess
    {
        KeysetData CreateKeysetData(
            long keySetID,
            System.Collections.Generic.ICollection<Keyword> keywords);
        bool DeleteKeysetData(KeysetData keysetData);
        /// <summary>
        /// keySetExpansionOptions is a plain long rather than an enum. Expansion takes a keyword
        /// list and returns a keyword list.
        /// </summary>
        KeywordList ExpandKeyset(
            long keySetID,
            long keySetExpansionOptions,
            KeywordList keyList);
        KeysetDataList GetKeysetData(long keysetID, Keyword primaryKeyword);
        KeysetDataList GetKeysetData(
            long keysetID,
            System.Collections.Generic.ICollection<Keyword> keywords);

        KeysetData UpdateKeysetData(
            long keySetID,
            long keysetDataID,
            Keyword primaryKeyword,
            System.Collections.Generic.ICollection<Keyword> keywords);
    }
}
