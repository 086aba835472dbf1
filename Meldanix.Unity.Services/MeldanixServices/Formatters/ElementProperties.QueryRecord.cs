/*
 * Property keys for a query record: its keyword record type, its query keywords and its relation.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class QueryRecord
    {
      public const string KeywordRecordType = "KeywordRecordType";
      public const string QueryKeywords = "QueryKeywords";
      public const string Relation = "Relation";
    }
  }
}
