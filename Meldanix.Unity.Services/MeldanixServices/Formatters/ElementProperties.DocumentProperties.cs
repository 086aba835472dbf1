/*
 * Holds the single property key RP for document properties elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DocumentProperties
    {
      public const string RP = "RP";
    }
  }
}
