/*
 * Property keys for display column elements; LzdStr and IsBlank have the same text as the Keyword
 * keys of those names.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DisplayColumn
    {
      public const string IsBlank = "IsBlank";
      public const string LzdStr = "LzdStr";
      public const string Value = "Value";
    }
  }
}
