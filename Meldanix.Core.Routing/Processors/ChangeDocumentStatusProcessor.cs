/*
 * Sets the status of every document in a batch's document set, in one of two modes chosen by
 * Configure. If a fixed status is configured, each document gets that status, except that
 * ScanQueue is applied by marking the document for rescan in the set's scan queue. Otherwise, if
 * the required-keyword option is on, each document becomes Online when all keywords its document
 * type requires for archival are satisfied, and Unindexed if not. The keyword check builds one
 * entry per required keyword from the document type, counts occurrences and non-blank values from
 * the document's keyword records, then tests each entry. With the field defaults (status Unknown,
 * option off), ExecuteProcess changes nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;
using Meldanix.Logging;
using MeldanixDocumentStatus = Meldanix.DocumentStatus;
using RoutingDocumentStatus = Meldanix.Common.Core.Routing.DocumentStatus;

namespace Meldanix.Core.Routing.Processors
{
    /// <summary>
    ///     Processor to set the document status for the documents in a batch that is processing
    /// </summary>
    public class ChangeDocumentStatusProcessor : ScanProcessorBase
    {
        public ChangeDocumentStatusProcessor(IProcessorSettings settings) : base(settings)
        {
        }

        /// <summary>
        ///     Executes the ScanProcessor.
        /// </summary>
        /// <param name="session">Session to execute</param>
        /// <param name="documentSet">Document set with all documents in it.</param>
        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            Document doc = null;
            // A configured fixed status takes precedence, so the required-keyword mode runs only
            // while the status is Unknown.
            if (_newDocumentStatus != RoutingDocumentStatus.Unknown)
            {
                // One try covers the whole loop, so an exception is written to the error viewer
                // and the remaining documents in the set are not processed, while documents saved
                // earlier stay saved.
                try
                {
                    foreach (BatchDocument batchDoc in documentSet.GetDocuments(session))
                    {
                        // The security override is disposed at the end of the using block, so it
                        // covers only the document load and not the status change or the save.
                        using (session.Security.OverrideDocumentQuerySecurityChecks())
                        {
                            doc = Document.FromID(session, batchDoc.DocumentID);
                        }
                        // Batch documents whose document cannot be loaded are skipped.
                        if (doc != null)
                        {
                            // The cast maps the routing status to the core DocumentStatus enum by
                            // numeric value.
                            switch ((MeldanixDocumentStatus)_newDocumentStatus)
                            {
                                case MeldanixDocumentStatus.ScanQueue:
                                    // ScanQueue is not assigned directly; instead the document is
                                    // marked for rescan in the set's scan queue.
                                    doc.MarkDocumentForRescan(documentSet.ScanQueueID, true, false);
                                    break;
                                default:
                                    doc.Status = (MeldanixDocumentStatus) _newDocumentStatus;
                                    break;
                            }
                            // Every loaded document is saved, even if it already had the target
                            // status.
                            doc.Save();
                        }
                    }
                }
                catch (System.Exception e)
                {
                    ErrorViewerWriter.Write(e);
                }
            }
            else if (_setStatusBasedonReqKW)
            {
                try
                {
                    foreach (BatchDocument batchDoc in documentSet.GetDocuments(session))
                    {
                        using (session.Security.OverrideDocumentQuerySecurityChecks())
                        {
                            doc = Document.FromID(session, batchDoc.DocumentID);
                        }
                        if (doc != null)
                        {
                            // A document without a document type counts as not satisfied and
                            // becomes Unindexed.
                            if (AreAllRequiredKeywordsSet(doc.DocumentType, doc.KeywordRecords))
                            {
                                doc.Status = MeldanixDocumentStatus.Online;
                            }
                            else
                            {
                                doc.Status = MeldanixDocumentStatus.Unindexed;
                            }
                            doc.Save();
                        }
                    }
                }
                catch (System.Exception e)
                {
                    ErrorViewerWriter.Write(e);              
                }
            }
        }

        /// <summary>
        /// Reads the new document status and the required keyword option from the settings
        /// </summary>
        /// <param name="settings">
        /// Settings holding the new document status and the required keyword option
        /// </param>
        public override void Configure(IProcessorSettings settings)
        {
            if (settings != null && settings is CustomBatchProcessingConfig)
            {
                var config = (CustomBatchProcessingConfig) settings;
                long newStatus;
                // If ProcessConfig does not parse, newStatus is left at 0, and that value is cast
                // to the status enum.
                long.TryParse(config.ProcessConfig, out newStatus);
                _newDocumentStatus = (RoutingDocumentStatus)newStatus;
                long setStatus;
                long.TryParse(config.ProcessConfig2, out setStatus);
                // The option is on for any value of 0 or above, and an empty or unparsable
                // ProcessConfig2 also yields 0; for example, "-1" turns the option off, while ""
                // turns it on.
                _setStatusBasedonReqKW = setStatus >= 0; 
            }

            // The base settings are applied for any input, including null or non-custom settings,
            // after the local fields have been read.
            base.Configure(settings);
        }

        /// <inheritdoc/>
        public override void ValidateCurrentSettings()
        {
            
        }

        private static bool AreAllRequiredKeywordsSet(DocumentType documentType, IEnumerable<KeywordRecord> keywordRecords)
        {
            if (documentType == null)
            {
                return false;
            }

            // Entries start with zero counts and are counted only when keyword records exist, so a
            // document without records fails every required keyword.
            var requiredKeywordInfo = GetRequiredKeyInfoIDsFromDocType(documentType);
            if (keywordRecords != null)
            {
                SetRequiredKeyInfoCountsByID(keywordRecords, requiredKeywordInfo);
            }
            // All over an empty set returns true, so a document type with no required keywords
            // always yields Online.
            return requiredKeywordInfo.All(keyword =>
               IsRequiredKeywordSatisfied(keyword, documentType));
        }

        /// <summary>
        ///   Checks to see if required keyword is satisfied
        /// </summary>
        /// <param name="keyword">Required keyword to check</param>
        /// <param name="documentType">Document type in the batch</param>
        /// <returns>Indicates if the keyword is satisfied</returns>
        private static bool IsRequiredKeywordSatisfied(RequiredKeywordInformation keyword, DocumentType documentType)
        {
            if (documentType == null || keyword == null)
            {
                return false;
            }

            // A keyword is satisfied only if it has at least one non-blank value. When the
            // document type requires all multi-instance keyword group keywords, an entry with a
            // non-zero GroupID must also have as many values as occurrences; for example, 3
            // occurrences with 2 non-blank values fails, while 3 and 3 passes.
            return
                   keyword.ValuesCount > 0
                     &&
                       (
                         !documentType.Options.RequireAllMultiInstanceKeywordGroupKeywords
                           ||
                           !(keyword.GroupID != 0 && keyword.OccurrencesCount != keyword.ValuesCount)
                       )
                     ;
              
        }

        /// <summary>
        ///  Gets a list of the keywordTypes that are required from the document type
        /// </summary>
        /// <param name="documentType">Document Type to get the required keywords from</param>
        /// <returns>List of required key word info objects</returns>
        private static ISet<RequiredKeywordInformation> GetRequiredKeyInfoIDsFromDocType(DocumentType documentType)
        {
            var requiredKeywordInfoSet = new HashSet<RequiredKeywordInformation>();
            if (documentType != null)
            {
                // Each required keyword is recorded once, with the ID of the first keyword record
                // type it appears under stored as GroupID.
                foreach (KeywordRecordType kwrt in documentType.KeywordRecordTypes)
                {
                    foreach (KeywordType keyType in kwrt.KeywordTypes)
                    {
                        // The Any check keeps a single entry per KeywordID even when the keyword
                        // type turns up under several record types.
                        if (keyType.RequiredForArchival(documentType) && !requiredKeywordInfoSet.Any(keyInfo => keyInfo.KeywordID == keyType.ID))
                        {
                            requiredKeywordInfoSet.Add(new RequiredKeywordInformation
                            {
                                GroupID = kwrt.ID,
                                KeywordID = keyType.ID
                            });
                        }
                    }
                }
            }

            return requiredKeywordInfoSet;
        }

        /// <summary>
        ///  Counts the occurrences of the required keywords in the document
        /// </summary>
        /// <param name="keywordRecords">Key words from the document</param>
        /// <param name="requiredKwInfoCollection">Collection of required keyword information objects</param>
        /// <param name="groupID">GroupID is 0 if it is non-repeatable, direct count of keywords</param>
        private static void SetRequiredKeyInfoCountsByID(IEnumerable<KeywordRecord> keywordRecords, ISet<RequiredKeywordInformation> requiredKwInfoCollection, long groupID = 0)
        {
            var groupFirstFound = true;
            foreach (KeywordRecord kwr in keywordRecords)
            {
                foreach (Keyword keyword in kwr.Keywords)
                {
                    // SingleOrDefault throws if two entries share a KeywordID, which the
                    // one-entry-per-KeywordID set built above prevents.
                    var rkwi = requiredKwInfoCollection
                        .SingleOrDefault(info => info.KeywordID == keyword.KeywordType.ID);
                    if (rkwi != null)
                    {
                        if (groupID == 0)
                        {
                            // Every instance counts as one occurrence, blank or not; for example,
                            // a keyword in three records with one blank gives OccurrencesCount 3
                            // and ValuesCount 2.
                            rkwi.OccurrencesCount++;
                        }
                        else // Group keywords must be counted as one by group
                        {
                            // For a non-zero groupID, only the first matching keyword raises
                            // OccurrencesCount, by one for every entry in that group, and later
                            // matches add no occurrences.
                            if (groupFirstFound)
                            {
                                var rkwiInGroup = requiredKwInfoCollection
                                    .Where(groupInfo => groupInfo.GroupID == groupID);

                                foreach (var rkwig in rkwiInGroup)
                                {
                                    rkwig.OccurrencesCount++;
                                }

                                groupFirstFound = false;
                            }
                        }

                        // A keyword that is present but blank in every instance leaves ValuesCount
                        // at 0 and so is never satisfied.
                        if (!keyword.IsBlank)
                        {
                            rkwi.ValuesCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Consulted only when _newDocumentStatus is Unknown.
        /// </summary>
        private bool _setStatusBasedonReqKW;
        /// <summary>
        /// Unknown means no fixed status is configured.
        /// </summary>
        private RoutingDocumentStatus _newDocumentStatus = RoutingDocumentStatus.Unknown;
    }
}
