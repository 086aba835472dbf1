/*
 * Holds the single Name property key for identity settings elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class IdentitySettings
    {
      public const string Name = "Name";
    }
  }
}
