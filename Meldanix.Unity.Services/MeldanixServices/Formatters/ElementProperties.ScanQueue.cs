/*
 * Property keys for scan queue elements: ID, name, document type ID, and the bitmap and icon IDs.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class ScanQueue
    {
      public const string BitmapID = "BitmapID";
      public const string DocTypeID = "DocTypeID";
      public const string IconID = "IconID";
      public const string ID = "ID";
      public const string Name = "Name";
    }
  }
}
