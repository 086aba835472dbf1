/*
 * Holds the ID and Name property keys for user group elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class UserGroup
    {
      public const string ID = "ID";
      public const string Name = "Name";
    }
  }
}
