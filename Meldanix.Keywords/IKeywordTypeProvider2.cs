/*
 * Reads keyword type configuration from the data source: a type by ID, the types of a container,
 * and the system keyword types. It also gives each type's synonyms and the folder, document and
 * keyword group types related to it. Per type, it returns the next auto-increment value, which may
 * be null, the encryption type, and the initialization vector and data encryption key as byte
 * arrays. GetSystemKeywordTypeEnumeration maps a type back to its system value, or null.
 */
namespace Meldanix.Keywords
{
    public interface IKeywordTypeProvider2
    {
        IKeywordType GetKeywordTypeByID(long id);

        ICoreObjectList<IKeywordType> GetKeywordTypesFromDataSource();

        IKeywordType GetSystemKeywordType(SystemKeywordTypes type);

        SystemKeywordTypes? GetSystemKeywordTypeEnumeration(IKeywordType kt);

        IThesaurus GetKeywordTypeSynonyms(IKeywordType keywordType);

        ISystemKeywordTypeDictionary GetSystemKeywordTypesFromDataSource();

        long? GetNextAutoIncrementingValue(IKeywordType keywordType);

        ICoreObjectList<IKeywordType> GetKeywordTypesForContainer(IKeywordTypeContainer typeContainer);

        byte[] GetKeywordTypeInitializationVector(IKeywordType keywordType);

        byte[] GetKeywordTypeDataEncryptionKey(IKeywordType keywordType);

        KeywordEncryptionType GetKeywordTypeEncryptionType(IKeywordType keywordType);

        IFolderTypeXKeywordTypeList GetFolderTypesForKeywordType(IKeywordType keywordType);

        IDocumentTypeXKeywordTypeList GetDocumentTypesForKeywordType(IKeywordType keywordType);

        IKeywordGroupXKeywordTypeList GetKeywordGroupKeywordTypeRelations();
    }
}
