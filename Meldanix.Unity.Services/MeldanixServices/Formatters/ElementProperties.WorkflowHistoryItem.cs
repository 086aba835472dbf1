/*
 * Property keys for workflow history items; the constant names are longer than the short key
 * strings they hold, such as "qID" for QueueID.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class WorkflowHistoryItem
    {
      public const string EntryDate = "entDT";
      public const string EntryUserID = "entUID";
      public const string ExitDate = "extDT";
      public const string ExitUserID = "extUID";
      public const string QueueID = "qID";
    }
  }
}
