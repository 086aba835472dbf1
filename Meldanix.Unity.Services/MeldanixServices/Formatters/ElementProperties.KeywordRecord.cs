/*
 * Property keys for keyword record elements: ID, group ID, record type and the keywords it
 * contains.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class KeywordRecord
    {
      public const string GroupID = "GroupID";
      public const string ID = "ID";
      public const string KeywordRecordType = "KeywordRecordType";
      public const string Keywords = "Keywords";
    }
  }
}
