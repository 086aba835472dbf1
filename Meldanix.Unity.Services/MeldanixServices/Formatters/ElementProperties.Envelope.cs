/*
 * Property keys for envelope elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Envelope
    {
      /// <summary>
      /// The constant name adds UserID, but the key text is only "CreatedBy".
      /// </summary>
      public const string CreatedByUserID = "CreatedBy";
      public const string ID = "ID";
      public const string Name = "Name";
      public const string Permissions = "Permissions";
    }
  }
}
