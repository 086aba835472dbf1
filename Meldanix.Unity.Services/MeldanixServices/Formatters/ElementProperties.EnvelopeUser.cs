/*
 * Holds the ID and Permissions keys for an envelope user element, with the same text as
 * Envelope's.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class EnvelopeUser
    {
      public const string ID = "ID";
      public const string Permissions = "Permissions";
    }
  }
}
