/*
 * Property keys for folder query elements. From and To have the same text as the DateRange and
 * IDRange keys, and QueryKeywords and QueryRecords match DocumentQuery's.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class FolderQuery
    {
      public const string DateRanges = "DateRanges";
      public const string FolderRanges = "FolderRanges";
      public const string FolderTypes = "FolderTypes";
      public const string From = "From";
      public const string QueryKeywords = "QueryKeywords";
      public const string QueryRecords = "QueryRecords";
      public const string To = "To";
    }
  }
}
