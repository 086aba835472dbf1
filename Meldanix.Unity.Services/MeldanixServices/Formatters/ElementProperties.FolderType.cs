/*
 * Property keys for folder type elements. KeywordTypesRequiredForArchival has the same text as the
 * DocumentType key of that name, and LooseKeywordTypes appears only in this class.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class FolderType
    {
      public const string BitmapID = "BitmapID";
      public const string ContentType = "ContentType";
      public const string IconID = "IconID";
      public const string ID = "ID";
      public const string KeywordRecordTypes = "KeywordRecordTypes";
      public const string KeywordTypesRequiredForArchival = "KeywordTypesRequiredForArchival";
      public const string LooseKeywordTypes = "LooseKeywordTypes";
      public const string Name = "Name";
    }
  }
}
