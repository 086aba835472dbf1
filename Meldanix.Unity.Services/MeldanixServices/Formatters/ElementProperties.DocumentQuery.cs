/*
 * String keys for document query elements: the type, group, range and date filters, query keywords
 * and records, full-text settings, note types, display field, distinct flag and sort order. Each
 * value equals its constant's name, so renaming a constant alone leaves the key text unchanged.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DocumentQuery
    {
      public const string CustomQueries = "CustomQueries";
      public const string DateRanges = "DateRanges";
      public const string DisplayField = "DisplayField";
      public const string Distinct = "Distinct";
      public const string DocumentRanges = "DocumentRanges";
      public const string DocumentTypeGroups = "DocumentTypeGroups";
      public const string DocumentTypes = "DocumentTypes";
      public const string FullTextSearchString = "FullTextSearchString";
      public const string NoteTypes = "NoteTypes";
      public const string QueryKeywords = "QueryKeywords";
      public const string QueryRecords = "QueryRecords";
      public const string SortBy = "SortBy";
      public const string TextSearchType = "TextSearchType";
    }
  }
}
