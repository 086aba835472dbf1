/*
 * Property keys for a keyword modification package: the added, removed and set record lists, the
 * keyword actions with their action type, and each record's ID, type and keywords.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class KeywordModificationPackage
    {
      public const string AddedRecords = "AddedRecords";
      public const string KeywordActions = "KeywordActions";
      public const string KeywordActionType = "KeywordActionType";
      public const string Keywords = "Keywords";
      public const string RecordID = "RecordID";
      public const string RecordType = "RecordType";
      public const string RemovedRecords = "RemovedRecords";
      public const string SetRecords = "SetRecords";
    }
  }
}
