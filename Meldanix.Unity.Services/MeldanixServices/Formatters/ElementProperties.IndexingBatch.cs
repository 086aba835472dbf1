/*
 * Property keys for indexing batch elements: a paging GUID and the scan batch.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class IndexingBatch
    {
      public const string PagingGuid = "PagingGuid";
      public const string ScanBatch = "ScanBatch";
    }
  }
}
