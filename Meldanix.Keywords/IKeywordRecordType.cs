/*
 * Describes a kind of keyword record: its ID, plain and localized names, storage type and the
 * keyword types it groups. It also creates a new record of that kind for a session.
 */
namespace Meldanix.Keywords
{
    public interface IKeywordRecordType : ICoreObjectIndexedById, INameLocalized
    {
        long ID { get; }

        string Name { get; }

        KeywordStorageType Type { get; }

        ICoreObjectList<IKeywordType> KeywordTypes { get; }

        IKeywordRecord CreateKeywordRecord(ISession session);

        string NameLocalized { get; }
    }
}
