/*
 * Keys for a display column's configuration; Attribute and KeywordType have the same text that
 * DisplayField and SortField use.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DisplayColumnConfiguration
    {
      public const string Attribute = "Attribute";
      public const string Heading = "Heading";
      public const string KeywordType = "KeywordType";
    }
  }
}
