/*
 * Holds the single ID key for generic ID list elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class GenericIDList
    {
      public const string ID = "ID";
    }
  }
}
