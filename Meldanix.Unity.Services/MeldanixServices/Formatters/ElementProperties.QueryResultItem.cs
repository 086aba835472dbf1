/*
 * Holds the single DisplayColumns key for a query result item.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class QueryResultItem
    {
      public const string DisplayColumns = "DisplayColumns";
    }
  }
}
