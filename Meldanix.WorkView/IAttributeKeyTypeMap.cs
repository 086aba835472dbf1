/*
 * Maps a class's attributes to document keyword types through KeyTypes. It turns an object's data
 * into keyword values or EForm data, and it resolves a document's keywords, with the document
 * given either by id or as an IDocument.
 */
using Meldanix.Keywords;

namespace Meldanix.WorkView
{
  public interface IAttributeKeyTypeMap :
    ICoreObjectIndexed,
    ICoreObjectIndexedById,
    ICoreObjectIndexedByName
  {
    long ClassID { get; }

    long Flags { get; }

    ICoreObjectList<IKeyTypeMapValue> ResolveObjectData(
      ISession session,
      IObject wvObject);

    ICoreObjectList<EFormData> CreateDocKeywordData(
      ISession session,
      IObject wvObject);

    /// <summary>
    /// Calls made through this interface get its defaults, false and a null keyword record.
    /// </summary>
    ICoreObjectList<IKeyTypeKeywordValue> ResolveDocumentKeywords(
      ISession session,
      long documentId,
      bool assignMultipleKeywordsToUniqueAttributes = false,
      IKeywordRecord keyRecord = null);

    ICoreObjectList<IKeyTypeKeywordValue> ResolveDocumentKeywords(
      ISession session,
      IDocument document,
      bool assignMultipleKeywordsToUniqueAttributes = false,
      IKeywordRecord keyRecord = null);

    ICoreObjectList<IAttributeKeyType> KeyTypes { get; }
  }
}
