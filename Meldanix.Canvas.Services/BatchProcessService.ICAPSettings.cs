/*
 * Turns a list of name/value elements from an external system into keyword records for a document
 * type, and writes capture-related settings for a scan queue onto an element.
 * GetMappedOnBaseKeywords matches each incoming name to a mapped keyword type, then routes the
 * value by the record type's storage kind: block records are filled slot by slot, each auto record
 * type shares one record, and stand-alone keywords are gathered into a single record at the end.
 * The scan-queue helpers read the queue's capture configuration and company keyword mappings
 * through DataCaptureDataAccess and store them as element properties through
 * AddOrReplaceElementProperty. A queue that is not a capture queue gets default values instead.
 */
using Meldanix.Applications.Web.Security;
using Meldanix.Canvas.Common;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Configuration;
using ICConfigurationType = Meldanix.Common.DataCapture.ConfigurationType;
using ExternalSystemId = Meldanix.Core.ExternalSystemType;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Compatibility;
using Meldanix.Core.Data;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Scanning;
using Meldanix.Scanning.OnBase;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace Meldanix.Canvas.Services
{
    internal partial class BatchProcessService : Meldanix.Services.ServiceClassBase
    {
        /// <summary>
        /// Returns records in the order they were created, or an empty list when keywords is null
        /// or nothing maps. Block and auto records go into results as soon as they are created and
        /// are changed afterwards, so later keywords still land in records already in the list.
        /// </summary>
        private KeywordRecordList GetMappedOnBaseKeywords(DocumentType docType, ElementList keywords)
        {
            KeywordRecordList results = new KeywordRecordList();
            KeywordList standAloneKeywordList = new KeywordList();
            // These two caches are keyed by record type, so keywords that arrive later in the same
            // call reuse the records made earlier instead of creating new ones.
            Dictionary<KeywordRecordType, KeywordRecord> autoKeywordRecords = new Dictionary<KeywordRecordType, KeywordRecord>();
            Dictionary<KeywordRecordType, KeywordRecordList> blockKeywordRecords = new Dictionary<KeywordRecordType, KeywordRecordList>();

            // Fetches the keyword types mapped for the CanvasATSS external system, passing 0 as
            // the second argument as it stands.
            ExternalSystemKeywordTypeList extKeyTypes = ExternalSystemManager.GetExternalSystemManager(Session.DataSourceName).GetKeywordTypes((long)ExternalSystemId.CanvasATSS, 0);

            if (keywords != null)
            {
                foreach (Element keyword in keywords)
                {
                    string extSysKeyName = keyword.GetProperty("Name").ToString();
                    object valueKeyValue = keyword.GetProperty("Value");

                    // A null result means the incoming name has no mapped type, and that keyword
                    // is skipped without any error.
                    ExternalSystemKeywordType extKeyType = extKeyTypes.FindMappedKeywordType(extSysKeyName);

                    // Find the records mapped to both the onbase & ex-system key types. Existing records (from previous keywords)
                    // are updated, or new records are created if none exists.
                    if (extKeyType != null)
                    {
                        // One incoming value can feed several record types when more than one of
                        // them contains the mapped keyword type ID.
                        foreach (KeywordRecordType doctypeKeyRecType in docType.KeywordRecordTypes)
                        {
                            // SingleOrDefault throws if a record type lists the same keyword type
                            // ID twice.
                            KeywordType onBaseKeyType = doctypeKeyRecType.KeywordTypes.Where<KeywordType>(keyType => keyType.ID == extKeyType.ID).SingleOrDefault();
                            if (onBaseKeyType != null)
                            {
                                if (doctypeKeyRecType.Type == KeywordStorageType.Block)
                                {
                                    KeywordRecord matchingBlockKeyRec = null;
                                    bool isNewBlockKeyRec = false;
                                    KeywordRecordList blockKeywordRecList;
                                    // A block value goes into the first cached record of this type
                                    // that still holds a blank keyword of this keyword type. If no
                                    // record has that slot blank, for example because a second
                                    // value of the same type arrives, a new record is created and
                                    // cached.
                                    if (blockKeywordRecords.TryGetValue(doctypeKeyRecType, out blockKeywordRecList))
                                    {
                                        foreach (KeywordRecord keyRec in blockKeywordRecList)
                                        {
                                            // SingleOrDefault throws if one record holds two blank
                                            // keywords of the same type.
                                            if (keyRec.Keywords.Where<Keyword>(key => key.KeywordType.ID == extKeyType.ID && key.IsBlank).SingleOrDefault() != null)
                                            {
                                                matchingBlockKeyRec = keyRec;
                                                break;
                                            }
                                        }

                                        //create a new record...there are no blank fields so we need to make a new record
                                        if (matchingBlockKeyRec == null)
                                        {
                                            matchingBlockKeyRec = doctypeKeyRecType.CreateKeywordRecord(Session);
                                            isNewBlockKeyRec = true;
                                            blockKeywordRecList.Add(matchingBlockKeyRec);
                                        }
                                    }
                                    else
                                    {
                                        //create a new block record
                                        matchingBlockKeyRec = doctypeKeyRecType.CreateKeywordRecord(Session);
                                        isNewBlockKeyRec = true;
                                        KeywordRecordList blockKeyRecByType = new KeywordRecordList();
                                        blockKeyRecByType.Add(matchingBlockKeyRec);
                                        blockKeywordRecords.Add(doctypeKeyRecType, blockKeyRecByType);
                                    }

                                    if (matchingBlockKeyRec != null)
                                    {
                                        matchingBlockKeyRec.SetKeyword(CreateMappedKeyword(onBaseKeyType, valueKeyValue));
                                    }
                                    // Only newly created block records are added to results,
                                    // because reused records are already in it.
                                    if (isNewBlockKeyRec)
                                    {
                                        results.Add(matchingBlockKeyRec);
                                    }
                                }
                                else if (doctypeKeyRecType.Type == KeywordStorageType.Auto)
                                {
                                    KeywordRecord autoKeywordRecord;
                                    // The first value for an auto record type creates its record,
                                    // and every later value for that type is set on that same
                                    // record.
                                    if (!autoKeywordRecords.TryGetValue(doctypeKeyRecType, out autoKeywordRecord))
                                    {
                                        autoKeywordRecord = doctypeKeyRecType.CreateKeywordRecord(Session);
                                        autoKeywordRecords.Add(doctypeKeyRecType, autoKeywordRecord);
                                        results.Add(autoKeywordRecord);
                                    }

                                    autoKeywordRecord.SetKeyword(CreateMappedKeyword(onBaseKeyType, valueKeyValue));
                                }
                                else if (doctypeKeyRecType.Type == KeywordStorageType.StandAlone)
                                {
                                    // Add stand alone keywords to a list which will be used to create a single keyword record when
                                    // all keywords have been processed
                                    Keyword kwd = KeywordType.CreateKeyword(Session, onBaseKeyType);
                                    // The value is stored in its normalized string form, the same
                                    // way CreateMappedKeyword stores it.
                                    kwd.SetNormalizedString(valueKeyValue.ToString());
                                    standAloneKeywordList.Add(kwd);
                                }
                            }
                        }
                    }
                }

                // Create a single keyword record for all Standalone keywords if any were found. 
                if (standAloneKeywordList.Count > 0)
                {
                    // Built only after the loop, so every stand-alone value ends up in one record
                    // of the shared stand-alone record type, added last to results.
                    KeywordRecord standAloneRecord =
                        KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(Session, standAloneKeywordList);
                    results.Add(standAloneRecord);
                }
            }
            return results;
        }

        /// <summary>
        /// A keyword of the mapped type holding the external value, read as a normalized string as
        /// the stand-alone keywords are.
        /// </summary>
        private Keyword CreateMappedKeyword(KeywordType keywordType, object value)
        {
            Keyword kwd = KeywordType.CreateKeyword(Session, keywordType);
            // A null value passes null on to SetNormalizedString instead of a string.
            kwd.SetNormalizedString(value?.ToString());
            return kwd;
        }

        #region ICAP Scan Queue Setting Helpers
        /// <summary>
        /// Passes false for processContainsICAPStep, so only the queue's own
        /// IntelligentCaptureAPQueue flag decides which path runs.
        /// </summary>
        private void SetICAPScanQueueSettings(ScanQueue sq, Element sqe)
        {
            SetICAPScanQueueSettings(sq, false, sqe);
        }

        private void SetICAPScanQueueSettings(ScanQueue sq, bool processContainsICAPStep, Element sqe)
        {
            // Does nothing when either the queue or the element is null.
            if (sq != null && sqe != null)
            {
                // Either flag selects the capture path, which writes the default company settings
                // first and then the document-type mappings. Otherwise the element receives
                // default values.
                if (sq.IntelligentCaptureAPQueue || processContainsICAPStep)
                {
                    SetDefaultCompanyAndRequiredICAPSettings(sq.ID, sqe);
                    SetICAPCompanyKeywordMappingForScanQueueDocTypes(sq, sqe);
                }
                else
                {
                    SetAllICAPSettingsForElementsToDefault(sqe);
                }
            }
        }

        private void SetICAPCompanyKeywordMappingForScanQueueDocTypes(ScanQueue scanQueue, Element sqe)
        {
            // This property is written on every call, even as an empty "Mapping" list when the
            // queue has no document types or no company mappings. As a result, any earlier value
            // on the element is replaced.
            var docKeywordMapping = new ElementList("Mapping");
            ScanQueueDocumentTypeList docsKeywordMapping = scanQueue?.GetScanQueueDocumentTypes(Session);

            if (docsKeywordMapping?.Any() == true)
            {
                DataCaptureDataAccess dcDa = new DataCaptureDataAccess(Session.DataSourceName);
                // The query is limited to company capture types, and each returned entry is
                // checked again below before it is used.
                ICMappedDataTypeList dcMapping = dcDa?.GetAllMappedCompanyKeywordTypesByScanQueueId(scanQueue.ID, DataCaptureUtility.GetCompanyCaptureTypes());

                if (dcMapping != null && dcMapping.Any())
                {
                    foreach (ICMappedDataType dcDocTypeCodeKeyType in dcMapping)
                    {
                        // Each company capture mapping becomes a dockeymapping element that pairs
                        // a document type ID with its company keyword type ID.
                        if (DataCaptureUtility.IsCompanyCaptureTypeMapping(dcDocTypeCodeKeyType.CaptureDataTypeID))
                        {
                            var docKeywordTypeMap = new Element("dockeymapping");
                            docKeywordTypeMap.SetProperty("DocumentTypeID", dcDocTypeCodeKeyType.DocumentTypeID);
                            docKeywordTypeMap.SetProperty("CompanyKeywordTypeID", dcDocTypeCodeKeyType.KeywordTypeID);
                            docKeywordMapping.Add(docKeywordTypeMap);
                        }
                    }
                }
            }
            AddOrReplaceElementProperty(
                    sqe,
                    "DocumentTypesToCompanyIDKeywordMappings",
                    docKeywordMapping);
        }

        private void SetDefaultCompanyAndRequiredICAPSettings(long scanQueueId, Element sqe)
        {
            DataCaptureDataAccess dcda = new DataCaptureDataAccess(Session.DataSourceName);
            ICCaptureConfigurationList configurations = dcda.GetCaptureConfigurationListByScanQueueID(scanQueueId);
            // Takes the first configuration whose type is ScanQueue. The result is null when there
            // is none or when the list itself is null.
            var captureConfig = configurations?.FirstOrDefault(c => (long)c.ConfigurationType == (long)ICConfigurationType.ScanQueue);
            // Fills in the configuration's deserialized data from its stored blob before that data
            // is read below.
            dcda.LoadConfigurationFromBlob(captureConfig);

            // The cast yields null for any other configuration type, so DefaultCompanyID is then
            // written as null and RequireCompanyIDPriorToScanSweep as false.
            var configuration = captureConfig?.DeserializedConfiguration as ICAPScanQueueConfiguration;

            AddOrReplaceElementProperty(
                    sqe,
                    "DefaultCompanyID",
                    configuration?.DefaultCompanyID);

            AddOrReplaceElementProperty(
                    sqe,
                    "RequireCompanyIDPriorToScanSweep",
                    configuration?.RequireCompanyIDPriorToScanSweep ?? false);
        }

        private void SetAllICAPSettingsForElementsToDefault(Element sqe)
        {
            // Writes the same values that a missing capture configuration produces: no default
            // company, and no company required before a scan sweep.
            AddOrReplaceElementProperty<string>(
                    sqe,
                    "DefaultCompanyID",
                    null);
            AddOrReplaceElementProperty(
                    sqe,
                    "RequireCompanyIDPriorToScanSweep",
                    false);
            AddOrReplaceElementProperty<string>(
                    sqe,
                    "DocumentTypeKeywordTypeMappings",
                    null);
        }

        private void AddOrReplaceElementProperty<T>(Element sqe, string propertyName, T propertyValue)
        {
            // Null elements and blank property names are ignored. An existing property is
            // overwritten through the indexer and a missing one is added, so repeated calls never
            // create duplicate properties.
            if (sqe != null
                && !string.IsNullOrWhiteSpace(propertyName))
            {
                if (sqe.ContainsProperty(propertyName))
                {
                    sqe[propertyName] = propertyValue;
                }
                else
                {
                    sqe.SetProperty(propertyName, propertyValue);
                }
            }
        }
        #endregion

    }
}
