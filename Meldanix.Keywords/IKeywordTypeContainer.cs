/*
 * Lists the keyword types and keyword record types a container allows, and which of them are
 * auto-displayed, read-only, hidden or security masked. The read-only, hidden and security-masked
 * lists each come as a plain property, as a list computed for a session, and as a per-type check
 * for a session. GetKeywordRecordTypeForKeywordType finds the record type that holds a keyword
 * type, reporting success through its bool result and returning the record type in its out
 * parameter.
 */
namespace Meldanix.Keywords
{
    public interface IKeywordTypeContainer : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        ICoreObjectList<IKeywordType> KeywordTypes { get; }

        ICoreObjectList<IKeywordType> AutoDisplayKeywordTypes { get; }

        ICoreObjectList<IKeywordRecordType> KeywordRecordTypes { get; }

        KeyQueryType KeywordQueryType { get; }

        ICoreObjectList<IKeywordType> ReadOnlyKeywordTypes { get; }

        ICoreObjectList<IKeywordType> HiddenKeywordTypes { get; }

        ICoreObjectList<IKeywordType> SecurityMaskedKeywordTypes { get; }

        ICoreObjectList<IKeywordType> GetHiddenKeywordTypes(ISession session);

        ICoreObjectList<IKeywordType> GetReadOnlyKeywordTypes(ISession session);

        ICoreObjectList<IKeywordType> GetSecurityMaskedKeywordTypes(ISession session);

        bool IsKeywordTypeHiddenForSession(ISession session, IKeywordType keywordType);

        bool IsKeywordTypeReadOnlyForSession(ISession session, IKeywordType keywordType);

        bool IsKeywordTypeSecurityMaskedForSession(ISession session, IKeywordType keywordType);

        bool GetKeywordRecordTypeForKeywordType(IKeywordType keywordType, out IKeywordRecordType keywordGroupType);
    }
}
