using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.DocumentPackets
{
  /// <summary>
  /// Contains required information for recreating a KeywordRecordList. After following DMS standards and testing
  /// it has been conlcuded that serialization of a KeywordRecordList will result in ReportableHashCodeMismatch
  /// exceptions on the other end of the stateStore during the deserialization phase.  Serializing as a JSON
  /// string and deserializing solves this problem.
  /// </summary>
  public partial class DocumentPackageKeywordRecord
  {
    /// <summary>
    /// Starts with an empty list so a record that was deserialized without the "dkv" property still
    /// has a non-null list to iterate.
    /// </summary>
    public DocumentPackageKeywordRecord()
    {
      KeywordValues = new List<RestrictedKeywordRecords>();
    }

    /// <summary>
    /// The short property name keeps the JSON stored in the state store small. Renaming it would
    /// stop existing stored entries from deserializing into this list.
    /// </summary>
    [JsonProperty(PropertyName = "dkv")]
    public List<RestrictedKeywordRecords> KeywordValues { get; set; }

    /// <summary>
    /// Add keyword records
    /// </summary>
    /// <param name="keywordRecords">KeywordRecordList</param>
    /// <param name="docType">IKeywordTypeContainer</param>
    public void AddKeywordRecords(
      KeywordRecordList keywordRecords, IKeywordTypeContainer docType)
    {
      // Collects into a new list and assigns it at the end, so any earlier KeywordValues are
      // replaced, not appended to.
      var restrictedKeywordRecords = new List<RestrictedKeywordRecords>();
      // Records and the keywords inside them are walked in key order, so the same input always
      // produces the same serialized order.
      foreach (var kvp in
        KeywordRecordMapping.CreateMapping(keywordRecords).OrderBy(kvp => kvp.Key))
      {
        var keywordRecord = kvp.Value;
        foreach (var keywordKvp in
          KeywordMapping.CreateMapping(keywordRecord.Keywords).OrderBy(kvp => kvp.Key))
        {
          var keyword = keywordKvp.Value;
          IKeywordRecordType krt;
          // Blank keywords and keyword types with no record type on this document type are
          // skipped. A record whose keywords are all skipped therefore adds nothing to the list.
          if (docType.GetKeywordRecordTypeForKeywordType(keyword.KeywordType, out krt)
            && !keyword.IsBlank)
          {
            trackRestrictedKeyword(restrictedKeywordRecords, keywordRecord,
              new RestrictedKeyword(keyword.KeywordType.ID, keyword.NormalizedString));
          }
        }
      }

      // If no keyword qualified, this is an empty list, and ToKeywordRecordList then returns an
      // empty KeywordRecordList.
      KeywordValues = restrictedKeywordRecords;
    }

    /// <summary>
    /// Adds the value to the list's entry for the keyword record (same record type, record ID and
    /// instance ID), making the entry when there is none yet.
    /// </summary>
    private static void trackRestrictedKeyword(List<RestrictedKeywordRecords> restrictedKeywordRecords,
      Meldanix.Common.Core.Keywords.KeywordRecord keywordRecord, RestrictedKeyword restrictedKeyword)
    {
      var record = new RestrictedKeywordRecords(keywordRecord.ID, keywordRecord.KeywordRecordTypeID)
      {
        InstanceID = keywordRecord.InstanceID.ToString()
      };
      var existing = HashedKeywordDataUtility.findMatchingRestrictedKeywordRecordInList(record, restrictedKeywordRecords);
      if (existing == null)
      {
        restrictedKeywordRecords.Add(record);
        existing = record;
      }
      existing.KeywordValues.Add(restrictedKeyword);
    }

    /// <summary>
    /// Convert to Keyword Record List
    /// </summary>
    /// <param name="session">ISession</param>
    /// <param name="docType">The document type</param>
    /// <returns>A KeywordRecordList object</returns>
    public KeywordRecordList ToKeywordRecordList(Session session, DocumentType docType)
    {
      var keywordRecords = new KeywordRecordList();

      foreach (var rkr in KeywordValues)
      {
        // The stored type id is a string and is converted here. A non-numeric value throws a
        // FormatException.
        var keywordRecordType = docType.KeywordRecordTypes.Find(
          System.Convert.ToInt64(rkr.KeywordRecordTypeId));
        var keywordList = new KeywordList();

        if (keywordRecordType.Type == KeywordStorageType.Repeatable)
        {
          foreach (var rk in rkr.KeywordValues)
          {
            var keywordType = KeywordType.FromID(session.DataSourceName, rk.KeywordTypeID);
            var keywordValue = KeywordType.CreateKeywordValue(session, keywordType);
            // A value that cannot be normalized is dropped silently, so the rebuilt record can
            // hold fewer keywords than were stored.
            if (keywordValue.TrySetNormalizedValue(rk.KeywordValue))
            {
              var buildKeyword = keywordType.CreateKeyword(session, keywordValue);
              keywordList.Add(buildKeyword);
            }
          }

          var newKeywordRecord = keywordRecordType.CreateKeywordRecord(
            session, keywordList);
          // Repeatable records get their stored instance id back, which keeps separate instances
          // of the same record type apart. Guid.Parse throws if the stored id is not a GUID.
          newKeywordRecord.InstanceID = System.Guid.Parse(rkr.InstanceID);
          keywordRecords.Add(newKeywordRecord);
        }
        else
        {
          foreach (var rk in rkr.KeywordValues)
          {
            var keywordType = KeywordType.FromID(session.DataSourceName, rk.KeywordTypeID);
            var keywordValue = KeywordType.CreateKeywordValue(session, keywordType);
            // Unlike the repeatable branch, this uses FailureOptions.ReturnNull when the value
            // cannot be set.
            if (keywordValue.TrySetNormalizedValue(rk.KeywordValue, FailureOptions.ReturnNull))
            {
              var buildKeyword = keywordType.CreateKeyword(session, keywordValue);
              keywordList.Add(buildKeyword);
            }
          }

          var newKeywordRecord = keywordRecordType.CreateKeywordRecord(
            session, keywordList);
          keywordRecords.Add(newKeywordRecord);
        }
      }

      return keywordRecords;
    }
  }
}
