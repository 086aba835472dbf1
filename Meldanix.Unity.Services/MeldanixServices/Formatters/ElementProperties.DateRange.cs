/*
 * Property keys for the From and To bounds of a date range element.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DateRange
    {
      public const string From = "From";
      public const string To = "To";
    }
  }
}
