/*
 * Holds the ID and Name property keys for role elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Role
    {
      public const string ID = "ID";
      public const string Name = "Name";
    }
  }
}
