using IStateStore = Meldanix.StateStore.Abstractions.IStateStore;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.PlatformRuntimeServices;
using Meldanix.Types;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.Canvas;
using Meldanix.Core.PlatformRuntimeServicesExtensions;

namespace Meldanix.Core.DocumentPackets
{
  /// <summary>
  /// Document package create service implementation
  /// </summary>
  public class DocumentPackageCreateKeywordService : DocumentPackageKeywordServiceBase,
    IDocumentPackageCreateKeywordService
  {
    /// <summary>
    /// Gets a keyword record list.
    /// </summary>
    /// <param name="session">The current session</param>
    /// <param name="archiveDocType">The doc type to generate keywords with</param>
    /// <param name="primaryDocID">The primary doc to generate with</param>
    /// <param name="keywordMap">The keyword type id to pattern map of keywords</param>
    /// <param name="templateName">The template name</param>
    /// <returns>A KeywordRecordList</returns>
    public KeywordRecordList GetKeywordRecordsAutoGenerate(
      Session session, DocumentType archiveDocType,
      long primaryDocID, List<KeyValuePair<long, string>> keywordMap,
      string templateName)
    {
      // This is checked before any pattern is expanded, because the patterns are evaluated against
      // the primary document.
      Document primaryDoc = Utility.GetDocument(session, primaryDocID);
      if (primaryDoc == null)
      {
        throw new InvalidConfigurationException("The primary document does not exist");
      }

      KeywordList keywordList = GetKeywordList(session, primaryDoc, keywordMap,
        templateName);
      // Records on the archive type that have no mapped value are filled with blank keywords. The
      // retrieve path does not fill them.
      KeywordRecordList keywordRecords =
        KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(
          session,
          archiveDocType,
          keywordList);
      return keywordRecords;
    }

    /// <summary>
    /// Gets a valid keyword record list from a list of keyword elements
    /// </summary>
    /// <param name="session">The current session</param>
    /// <param name="docType">The doc type to generate keywords with</param>
    /// <param name="primaryDocID">The primary doc to generate with</param>
    /// <param name="keywordElements">The list ElementInfo of keyword values</param>
    /// <param name="keywordValuesCacheGuid">the validation guid</param>
    /// <returns>A valid KeywordRecordList containing normalized keyword values</returns>
    /// <exception cref="ArgumentNullException">One or more arguments are null</exception>
    /// <exception cref="ArgumentException">
    /// keywordGuid contains not content.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// A validation error occured on the restricted keywords.
    /// </exception>
    public KeywordRecordList GetKeywordRecordsFromElementList(
      Session session, DocumentType docType, long primaryDocID,
      ElementList keywordElements, string keywordValuesCacheGuid)
    {
      // The guid is checked here and again in GetKeywordRecordsAndValidate. GetAdhocKeywordRecords
      // relies only on that second check.
      Guard.StringIsNotNullOrEmpty(keywordValuesCacheGuid,
        "keywordValuesCacheGuid");

      return GetKeywordRecordsAndValidate(session, docType, primaryDocID,
        keywordElements, keywordValuesCacheGuid);
    }

    /// <summary>
    /// Gets a keyword record list for a non-meta data document.
    /// </summary>
    /// <param name="session">The current session</param>
    /// <param name="archiveDocType">The doc type to generate keywords with</param>
    /// <param name="keywordElements">The list of keyword value info</param>
    /// <param name="keywordValuesCacheGuid">The k/v validation guid.</param>
    /// <returns>A valid KeywordRecordList</returns>
    public KeywordRecordList GetAdhocKeywordRecords(
      Session session, DocumentType archiveDocType, ElementList keywordElements,
      string keywordValuesCacheGuid)
    {
      // Ad hoc packages have no primary document, so the placeholder id -1 is passed.
      return GetKeywordRecordsAndValidate(session, archiveDocType, DEFAULT_TEMP_DOC_ID,
        keywordElements, keywordValuesCacheGuid);
    }

    /// <summary>
    /// Gets a valid keyword record list from the stateStore given a guid cache string
    /// </summary>
    /// <param name="session">The current session</param>
    /// <param name="keywordCacheGuid">The cache id</param>
    /// <param name="archiveDocType">The archive doc type</param>
    /// <returns>A valid KeywordRecordList</returns>
    public KeywordRecordList GetKeywordRecordsFromStateStore(
      Session session, string keywordCacheGuid, DocumentType archiveDocType)
    {
      IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(
        session.AsAuthContext()).StateStore;
      // GetValue's result is decoded as UTF-8 JSON. An expired or unknown guid makes this call or
      // the decode fail, and nothing here catches it.
      DocumentPackageKeywordRecord jsonKeywordRecord =
        JsonConvert.DeserializeObject<DocumentPackageKeywordRecord>(
          Encoding.UTF8.GetString(stateStore.GetValue(keywordCacheGuid)));
      return jsonKeywordRecord.ToKeywordRecordList(session, archiveDocType);
    }

    private KeywordRecordList GetKeywordRecordsAndValidate(
      Session session, DocumentType docType, long primaryDocID,
      ElementList keywordElements, string keywordValuesCacheGuid)
    {
      Guard.VerifyArgumentNotNull(keywordElements, "keywordElements");
      Guard.StringIsNotNullOrEmpty(keywordValuesCacheGuid,
        "keywordValuesCacheGuid");

      // Whether values are treated as localized depends only on the element list's collection type
      // name.
      bool hasLocalizedKeywordValues =
        keywordElements.CollectionType == "LocalizedKeywords";

      KeywordRecordList keywordRecords = KeywordUtility
        .GetKeywordRecordListFromElementList(session, docType,
          keywordElements, hasLocalizedKeywordValues);

      HashedKeywordDataCache cache = GetKeywordDataCache(session);
      // Restricted values the user sent back are compared with the hashed copy stored at retrieve
      // time. A mismatch aborts creation.
      ValidateKeywordDataCache(cache, keywordValuesCacheGuid,
        docType, keywordRecords, primaryDocID);

      return keywordRecords;
    }

    private void ValidateKeywordDataCache(HashedKeywordDataCache cache,
      string keywordValuesCacheGuid, DocumentType archiveDocType,
      KeywordRecordList keywordRecords,
      long primaryDocID)
    {
      Meldanix.Types.Guard.VerifyArgumentNotNull(cache, "cache");
      if (!cache.ValidateRestrictedKeywordData(keywordValuesCacheGuid,
        archiveDocType, keywordRecords, DEFAULT_TEMP_DOC_ID))
      {
        throw new InvalidOperationException(
          "Restricted keywords have been altered for this package generation process.");
      }
    }
  }
}
