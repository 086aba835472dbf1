/*
 * Holds the single ID property key for custom query constraint elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class CustomQueryConstraint
    {
      public const string ID = "ID";
    }
  }
}
