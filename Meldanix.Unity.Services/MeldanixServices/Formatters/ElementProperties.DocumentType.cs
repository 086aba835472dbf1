/*
 * Property-key constants for document type elements. Several constants have names that differ from
 * their key text, so a search for a key by its string must look at the values, not the names.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DocumentType
    {
      public const string BitmapID = "BitmapID";
      public const string DefaultFileTypeID = "DefaultFileTypeID";
      public const string DocumentDateDisplayName = "DocumentDateDisplayName";
      public const string DocumentTypeGroupID = "DocumentTypeGroupID";
      /// <summary>
      /// The value starts with a lowercase letter, unlike the constant name.
      /// </summary>
      public const string DocumentTypePrivileges = "documentTypePrivileges";
      /// <summary>
      /// The key text is "HiddenKeyTypes", not the constant name.
      /// </summary>
      public const string HiddenKeywordTypeIDs = "HiddenKeyTypes";
      public const string IconID = "IconID";
      public const string ID = "ID";
      public const string KeysetID = "KeysetID";
      public const string KeyTypesRequiredForRetrieval = "KeyTypesRequiredForRetrieval";
      public const string KeywordRecordTypes = "KeywordRecordTypes";
      /// <summary>
      /// The key text is "KeywordTypes", without the IDs suffix.
      /// </summary>
      public const string KeywordTypeIDs = "KeywordTypes";
      public const string KeywordTypesRequiredForArchival = "KeywordTypesRequiredForArchival";
      public const string KeywordTypesUsedForNewDocumentUniqueness = "KeywordTypesUsedForNewDocumentUniqueness";
      public const string Name = "Name";
      /// <summary>
      /// The key text is "ReadOnlyKeyTypes".
      /// </summary>
      public const string ReadOnlyKeywordTypeIDs = "ReadOnlyKeyTypes";
      public const string RedactedDocumentTypeID = "RedactedDocumentTypeID";
      public const string Renditionable = "Renditionable";
      public const string Revisable = "Revisable";
      public const string TranslatedName = "TranslatedName";
    }
  }
}
