/*
 * The From and To bound keys for ID range elements, with the same text as DateRange's.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class IDRange
    {
      public const string From = "From";
      public const string To = "To";
    }
  }
}
