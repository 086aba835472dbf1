/*
 * Property keys for a created document history item, each prefixed with Log, unlike the shorter
 * keys in DocumentHistory.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DocumentHistoryCreatedItem
    {
      public const string LogAction = "LogAction";
      public const string LogDate = "LogDate";
      public const string LogMessage = "LogMessage";
      public const string LogUserID = "LogUserID";
    }
  }
}
