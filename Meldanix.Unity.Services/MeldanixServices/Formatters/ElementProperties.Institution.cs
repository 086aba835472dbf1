/*
 * Holds the ID and Name property keys for institution elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Institution
    {
      public const string ID = "ID";
      public const string Name = "Name";
    }
  }
}
