/*
 * Property keys for keyset data elements: its ID, the keyset it belongs to and the keyset values.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class KeysetData
    {
      public const string ID = "ID";
      public const string Keyset = "Keyset";
      public const string KeysetValues = "KeysetValues";
    }
  }
}
