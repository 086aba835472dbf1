/*
 * Holds the ID and Name property keys for gateway server elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class GatewayServer
    {
      public const string ID = "ID";
      public const string Name = "Name";
    }
  }
}
