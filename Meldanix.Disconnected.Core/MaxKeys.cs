/*
 * Shared names under which counters are stored in the max-key table.
 */
namespace Meldanix.Disconnected.Core {
  public static class MaxKeys {
    public static string KeywordSequenceNum = "KeywordSequenceNum";
    public static string MultiInstanceKeywordRecordID = "MIKG";
  }
}
