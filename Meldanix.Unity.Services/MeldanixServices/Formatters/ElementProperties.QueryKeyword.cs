/*
 * Property keys for a query keyword: the keyword itself, its operator and its relation.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class QueryKeyword
    {
      public const string Keyword = "Keyword";
      public const string Operator = "Operator";
      public const string Relation = "Relation";
    }
  }
}
