/*
 * Property keys for print queue elements: ID, name, queue type, and the bitmap and icon IDs.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class PrintQueue
    {
      public const string BitmapID = "BitmapID";
      public const string IconID = "IconID";
      public const string ID = "ID";
      public const string Name = "Name";
      public const string QueueType = "QueueType";
    }
  }
}
