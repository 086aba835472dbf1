/*
 * Property keys for unindexed document elements, mostly with the same text as the Document keys.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class UnindexedDocument
    {
      public const string CreatedBy = "CreatedBy";
      public const string DateStored = "DateStored";
      public const string DocumentDate = "DocumentDate";
      /// <summary>
      /// The key text is "DocumentType", matching Document.DocumentType, despite the ID suffix
      /// here.
      /// </summary>
      public const string DocumentTypeID = "DocumentType";
      /// <summary>
      /// Unlike DocumentTypeID, this key keeps its ID suffix in the text.
      /// </summary>
      public const string FileTypeID = "FileTypeID";
      public const string ID = "ID";
      public const string KeywordRecords = "KeywordRecords";
      public const string Name = "Name";
      public const string Status = "Status";
    }
  }
}
