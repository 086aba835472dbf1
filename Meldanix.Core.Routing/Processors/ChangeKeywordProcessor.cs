/*
 * Applies the keyword edits configured on a document set's status step to the set's batch
 * documents, storing each changed document. Each configured process picks one of four operations
 * by code: 1 adds a keyword to the standalone record, 2 rewrites matching values, 3 removes
 * matching or all values of a type, and 4 clears all keywords. Operations 1 to 3 touch only
 * documents of the process's document type, while 4 can cover every document. The processes run in
 * configuration order against the same loaded documents, so a later process sees what an earlier
 * one changed. Any exception ends the whole run and is logged.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;
using Meldanix.Keywords;
using Meldanix.Logging;

namespace Meldanix.Core.Routing.Processors
{
    public class ChangeKeywordProcessor : ScanProcessorBase
    {
        public ChangeKeywordProcessor(IProcessorSettings settings) : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            try
            {
                var batchDocs = BatchDocumentSet.GetBatchDocumentsByBatchDocumentSetID(session, documentSet.DocumentSetID);
                // Nothing happens when the set has no batch documents or no status step, and also
                // when the step carries no KeywordProcessorConfiguration.
                if (batchDocs.Count > 0 && documentSet?.StatusStep != null)
                {
                    var config = documentSet.StatusStep.Settings.Configurations.FirstOrDefault(match =>
                        match is KeywordProcessorConfiguration);
                    if (config != null)
                    {
                        var updateProps = new DocumentStorageProperties();
                        // One properties object serves every store in this run, so keyword logging
                        // is either skipped for all documents or for none, following the scan
                        // queue's LogKeywordModifications setting.
                        updateProps.SystemProperties.SkipKeywordLogging = !documentSet.StatusStep.GetScanQueue(session).LogKeywordModifications;
                        foreach (var process in ((KeywordProcessorConfiguration)config).KeywordProcesses)
                        {
                            switch (process.KeywordOperation)
                            {
                                case 1:
                                    var kt = KeywordType.FromID(session.DataSourceName, process.KeywordTypeID);
                                    // The keyword is built once per process and the same instance
                                    // is added to every matching document.
                                    var kw = CreateKeyword(session, kt, process.KeywordValue);
                                    if (kw != null)
                                    {
                                        var kwList = new KeywordList {kw};
                                        // if doc type matches
                                        foreach (var doc in batchDocs.Where(match =>
                                            match.DocumentTypeID == process.DocumentTypeID))
                                        {
                                            // Only the first standalone record is used, and
                                            // operations 1 to 3 never look at keywords held in
                                            // other record types.
                                            var kwRecord = GetStandAloneKeywordRecord(doc.KeywordRecords);
                                            if (kwRecord == null)
                                            {
                                                // A document with no standalone record gets a new
                                                // one that already holds the keyword, so nothing
                                                // else needs to be added before storing.
                                                kwRecord = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session, kwList);
                                                doc.AddKeywordRecord(kwRecord);
                                                StorageHandler.StoreKeywordsOnDocument(session, doc, updateProps);
                                            }
                                            else
                                            {
                                                // A keyword that is already present is skipped, and
                                                // the document is not stored again, so running the
                                                // same process twice does not add a duplicate.
                                                if (!kwRecord.Keywords.IsKeywordPresent(kw))
                                                {
                                                    kwRecord.Keywords.Add(kw);
                                                    StorageHandler.StoreKeywordsOnDocument(session, doc, updateProps);
                                                }
                                            }
                                        }
                                    }

                                    break;
                                case 2:
                                    foreach (var doc in batchDocs.Where(match =>
                                        match.DocumentTypeID == process.DocumentTypeID))
                                    {
                                        var kwRecord = GetStandAloneKeywordRecord(doc.KeywordRecords);
                                        if (kwRecord != null)
                                        {
                                            // A keyword matches when its type ID equals the
                                            // process's type and its normalized string equals
                                            // KeywordValue, so a value under another type is left
                                            // alone.
                                            var keywordsToChange = kwRecord.Keywords.Where<Meldanix.Common.Core.Keywords.Keyword>(existing =>
                                                existing.KeywordType.ID == process.KeywordTypeID &&
                                                existing.NormalizedString == process.KeywordValue);
                                            if (keywordsToChange.Any())
                                            {
                                                foreach (var keyword in keywordsToChange)
                                                {
                                                    SetKeywordValue(keyword, process.NewKeywordValue);
                                                }
                                                
                                                // The document is stored once after all of its
                                                // matches are rewritten, and documents with no match
                                                // are not stored at all.
                                                StorageHandler.StoreKeywordsOnDocument(session, doc, updateProps);
                                            }
                                        }
                                    }
                                    break;
                                case 3:
                                    foreach (var doc in batchDocs.Where(match =>
                                        match.DocumentTypeID == process.DocumentTypeID))
                                    {
                                        var kwRecord = GetStandAloneKeywordRecord(doc.KeywordRecords);
                                        if (kwRecord != null)
                                        {
                                            // With RemoveAllValues set, every keyword of the type
                                            // matches whatever its value, and otherwise only an
                                            // exact normalized match is removed.
                                            var keywordsToChange = kwRecord.Keywords.Where<Meldanix.Common.Core.Keywords.Keyword>(existing =>
                                                existing.KeywordType.ID == process.KeywordTypeID &&
                                                (process.RemoveAllValues || existing.NormalizedString == process.KeywordValue));
                                            if (keywordsToChange.Any())
                                            {
                                                // Removal goes through the document after the
                                                // matches are copied from the record's keyword
                                                // list.
                                                foreach (var keyword in keywordsToChange.ToList())
                                                {
                                                    if(process.RemoveAllValues || keyword.NormalizedString == process.KeywordValue)
                                                    {
                                                        doc.TryRemoveKeyword(keyword);
                                                    }
                                                }

                                                StorageHandler.StoreKeywordsOnDocument(session, doc, updateProps);
                                            }
                                        }

                                    }

                                    break;
                                case 4:
                                    // AllDocTypes makes the document-type test pass for every
                                    // document in the batch.
                                    var allDocs = process.AllDocTypes;
                                    // if doc type matches or all docs
                                    foreach (var doc in batchDocs)
                                    {
                                        if (allDocs || doc.DocumentTypeID == process.DocumentTypeID)
                                        {
                                            // Every keyword of every record on the document is
                                            // removed, whatever its type or value.
                                            foreach(var keyword in doc.KeywordRecords.Keywords)
                                            {
                                                doc.TryRemoveKeyword(keyword);
                                            }
                                            // The document is stored even when it had no keywords
                                            // to remove.
                                            StorageHandler.StoreKeywordsOnDocument(session, doc, updateProps);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Documents stored before the failure keep their changes, while later processes
                // and documents are skipped, and the exception is logged rather than rethrown.
                DiagnosticsLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// A value that cannot be set is only logged by SetKeywordValue, so the keyword is still
        /// returned. It then holds whatever value creation gave it, and operation 1 adds it as is.
        /// </summary>
        private static Keyword CreateKeyword(Session session, KeywordType keyType, string value)
        {
            var keyword = keyType.CreateKeyword(session);
            SetKeywordValue(keyword, value);
            return keyword;
        }

        /// <summary>
        /// Reports failure through two logs instead of to the caller: a rejected value goes to the
        /// trace log with the type ID, type name and value, and a thrown exception goes to the
        /// error viewer. The keyword is never replaced, and callers cannot tell whether the value
        /// was set.
        /// </summary>
        private static void SetKeywordValue(Keyword keyword, string value)
        {

            try
            {
                if (!keyword.TrySetNormalizedString(value))
                {
                   
                    TraceLogWriter.Write("Unable to set Keyword [{0}:{1}] value [{2}].", keyword.KeywordType.ID, keyword.KeywordType.Name, value);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Returns null for a null list or for a list with no standalone record, and callers take
        /// null to mean the document has no standalone record.
        /// </summary>
        private static KeywordRecord GetStandAloneKeywordRecord(KeywordRecordList keywordRecordList)
        {
            if (keywordRecordList == null)
            {
                return null;
            }

            return keywordRecordList.FirstOrDefault<KeywordRecord>(match => match.Type == KeywordStorageType.Standalone);
        }

        public override void ValidateCurrentSettings()
        {
        }
    }
}
