/*
 * Holds the ID and Name property keys for processor batch elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class ProcessorBatch
    {
      public const string ID = "ID";
      public const string Name = "Name";
    }
  }
}
