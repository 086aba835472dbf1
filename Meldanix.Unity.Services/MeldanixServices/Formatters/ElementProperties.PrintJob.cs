/*
 * Holds the ID and Name property keys for print job elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class PrintJob
    {
      public const string ID = "ID";
      public const string Name = "Name";
    }
  }
}
