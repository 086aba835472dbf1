/*
 * Property keys for keyword record type elements, including the IDs of the keyword types it
 * contains and its translated name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class KeywordRecordType
    {
      public const string ID = "ID";
      public const string KeywordTypeIDs = "KeywordTypeIDs";
      public const string Name = "Name";
      public const string TranslatedName = "TranslatedName";
      public const string Type = "Type";
    }
  }
}
