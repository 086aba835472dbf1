/*
 * Two lowercase keys for scan format elements, each equal to its constant's name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class ScanFormat
    {
      public const string formatname = "formatname";
      public const string formatnum = "formatnum";
    }
  }
}
