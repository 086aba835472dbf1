/*
 * Property keys for document type group elements, naming the group's ID, plain and translated
 * names, member document types, keyword record types, search flag and warning level.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DocumentTypeGroup
    {
      public const string DocumentTypeIDs = "DocumentTypeIDs";
      public const string GroupSearch = "GroupSearch";
      public const string ID = "ID";
      public const string KeywordRecordTypeIDs = "KeywordRecordTypeIDs";
      public const string Name = "Name";
      public const string QueryWarningLevel = "QueryWarningLevel";
      public const string TranslatedName = "TranslatedName";
    }
  }
}
