using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.PlatformRuntimeServices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Logging;
using IStateStore = Meldanix.StateStore.Abstractions.IStateStore;

namespace Meldanix.Core.DocumentPackets
{
  public class DocumentPackageRetrieveKeywordService : DocumentPackageKeywordServiceBase,
    IDocumentPackageRetrieveKeywordService
  {
    /// <summary>
    /// Gets a combined list of keyword records for the document packet, this method
    /// will store the state in a hashed object
    /// </summary>
    /// <param name="session">The session object</param>
    /// <param name="archiveDocTypeID">The document type for the packet</param>
    /// <param name="primaryDocID">The primary document</param>
    /// <param name="keywordMap">List of document type keyword they
    /// mapped regex pattern mapping</param>
    /// <param name="template">The template the packet is using</param>
    /// <param name="keywordDataValidationGuid">
    /// The validation information if the keyword records are modified
    /// by the user and sent back for creation
    /// </param>
    /// <returns>A collection of keyword records</returns>
    public IEnumerable<KeywordRecord> GetKeywordRecords(Session session, long archiveDocTypeID,
      long primaryDocID, List<KeyValuePair<long, string>> keywordMap, DocPacketTemplate template,
      out string keywordDataValidationGuid)
    {
      // Resolves the id and delegates to the DocumentType overload.
      DocumentType docType = DocumentType.FromID(session, archiveDocTypeID);
      return GetKeywordRecords(session, docType, primaryDocID, keywordMap,
        template, out keywordDataValidationGuid);
    }

    /// <summary>
    /// Gets a combined list of keyword records for the document packet, this method
    /// will store the state in a hashed object
    /// </summary>
    /// <param name="session">The session object</param>
    /// <param name="archiveDocType">The document type for the packet</param>
    /// <param name="primaryDocID">The primary document</param>
    /// <param name="keywordMap">List of document type keyword they mapped regex
    /// pattern mapping</param>
    /// <param name="template">The template the packet is using</param>
    /// <param name="keywordDataValidationGuid">
    /// The validation information if the keyword records are modified by the user
    /// and sent back for creation
    /// </param>
    /// <returns>A collection of keyword records</returns>
    public IEnumerable<KeywordRecord> GetKeywordRecords(Session session, DocumentType archiveDocType,
      long primaryDocID, List<KeyValuePair<long, string>> keywordMap,
      DocPacketTemplate template, out string keywordDataValidationGuid)
    {
      Document primaryDoc = Utility.GetDocument(session, primaryDocID);
      if (primaryDoc == null)
      {
        throw new InvalidConfigurationException("The primary document does not exist");
      }

      KeywordList keywordList = GetKeywordList(session, primaryDoc,
        keywordMap, template.Name);
      // Unlike the create path, records are not padded with blank keywords.
      KeywordRecordList keywordRecords =
        KeywordRecord.CreateRecordListFromKeywordListDoNotFillRecordsWithBlankKeywords(
          session, archiveDocType, keywordList);
      return GetKeywordRecords(session, archiveDocType, primaryDocID, keywordRecords,
        template.CanChangeKeywordValues, out keywordDataValidationGuid);
    }

    /// <summary>
    /// Gets the keyword records to use for validation and document creation.
    /// </summary>
    /// <param name="session">The current session object</param>
    /// <param name="archiveDocType">The archive document type</param>
    /// <param name="primaryDocID">The primary document id</param>
    /// <param name="keywordRecords">The keyword records</param>
    /// <param name="canChangeKeywords">Whether the keyword values to be
    /// used in archive document creation can be changed by the user after
    /// the prepare step has occurred</param>
    /// <param name="keywordDataValidationGuid">
    /// If restricted keyword records are present they will be encoded into a state
    /// storage location indexed by this guid.
    /// </param>
    /// <returns>The list of keyword records the client should retain
    /// for use during the create step</returns>
    /// <exception cref="Exception"> Failure to store the serialized keyword values in
    /// state store.
    /// </exception>
    public IEnumerable<KeywordRecord> GetKeywordRecords(Session session, DocumentType archiveDocType,
      long primaryDocID, KeywordRecordList keywordRecords, bool canChangeKeywords,
      out string keywordDataValidationGuid)
    {
      // Editable packages store only a hash of the restricted values, to be checked later by
      // ValidateKeywordDataCache. Fixed packages store the full values, which
      // GetKeywordRecordsFromStateStore rebuilds.
      if (canChangeKeywords)
      {
        HashedKeywordDataCache cache = GetKeywordDataCache(session);
        keywordDataValidationGuid =
          cache.CreateAndStoreRestrictedKeywordData(archiveDocType, keywordRecords,
            DEFAULT_TEMP_DOC_ID);
      }
      else
      {
        DocumentPackageKeywordRecord documentKeywords =
          new DocumentPackageKeywordRecord();
        IStateStore stateStore =
          PlatformRuntimeServicesFactory.Instance.GetServices(session.AsAuthContext()).StateStore;
        // A fresh guid per call keys the stored entry, and the caller must send it back at the
        // create step.
        keywordDataValidationGuid = Guid.NewGuid().ToString();
        // Only non-blank keywords whose type has a record type on the archive document type are
        // stored.
        documentKeywords.AddKeywordRecords(keywordRecords, archiveDocType);
        string serialized = JsonConvert.SerializeObject(documentKeywords);
        // The entry uses the same timeout as the hashed cache. After it expires,
        // GetKeywordRecordsFromStateStore can no longer read the values.
        stateStore.SetValue(keywordDataValidationGuid, System.Text.Encoding.UTF8.GetBytes(serialized), HashedKeywordDataCacheSettings.KeywordCacheTimeOut);
      }

      return keywordRecords.GetRecordListForSession(session, archiveDocType);
    }
  }
}
