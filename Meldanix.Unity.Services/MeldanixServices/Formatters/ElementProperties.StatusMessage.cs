/*
 * Property keys for a status message: its text and the EnableWindow flag.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class StatusMessage
    {
      public const string EnableWindow = "EnableWindow";
      public const string MessageText = "MessageText";
    }
  }
}
