/*
 * Keys for a sort field: the ascending flag and the Attribute and KeywordType it sorts by.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class SortField
    {
      public const string Ascending = "Ascending";
      public const string Attribute = "Attribute";
      public const string KeywordType = "KeywordType";
    }
  }
}
