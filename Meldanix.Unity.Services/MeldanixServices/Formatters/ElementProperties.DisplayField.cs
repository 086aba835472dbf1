/*
 * The Attribute and KeywordType property keys for display field elements, identical in text to
 * DisplayColumnConfiguration's.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DisplayField
    {
      public const string Attribute = "Attribute";
      public const string KeywordType = "KeywordType";
    }
  }
}
