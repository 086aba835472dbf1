/*
 * Holds the single ANF property key for rendering properties elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class RenderingProperties
    {
      public const string ANF = "ANF";
    }
  }
}
