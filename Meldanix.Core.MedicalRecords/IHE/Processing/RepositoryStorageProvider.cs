/*
 * Turns each streamed document of an inbound transaction into a stored repository document and
 * hands it to the uncommitted-documents tracker. CreateRepositoryDocuments seeds one
 * RuleValueResultsBuilder with submission-set and direct-address values once. It then takes each
 * streamed document in turn: it matches the document entry by entry UUID, gathers that entry's
 * rule values, derives storage properties, runs the resolved store action and writes the resulting
 * IDs onto the shared transaction. Because the transaction's document fields are overwritten on
 * each pass, they describe the most recently processed document. GetTransactionRecords is a
 * separate step that finalizes the transaction through IHETransaction.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal class RepositoryStorageProvider
    {
        private readonly IRepositoryProcessor _repositoryProcessor;
        /// <summary>
        /// Shared transaction context: its Transaction object receives the current document's
        /// unique ID, document ID, file type ID and revision ID during processing.
        /// </summary>
        private readonly TransactionRoot _transactionRoot;
        /// <summary>
        /// Receives each stored document together with its association through OnDocumentAcquired.
        /// </summary>
        private readonly IUncommittedDocuments _uncommittedDocuments;

        public RepositoryStorageProvider(TransactionRoot root, IRepositoryProcessor repositoryProcessor,
            IUncommittedDocuments uncommittedDocuments)
        {
            Guard.VerifyArgumentNotNull(uncommittedDocuments, "uncommittedDocuments");
            Guard.VerifyArgumentNotNull(root, "root");
            Guard.VerifyArgumentNotNull(repositoryProcessor, "repositoryProcessor");

            _uncommittedDocuments = uncommittedDocuments;
            _repositoryProcessor = repositoryProcessor;
            _transactionRoot = root;
        }

        public void CreateRepositoryDocuments(IIHETransactionData transactionData)
        {
            Guard.VerifyArgumentNotNull(transactionData, "transactionData");

            // Submission-set and direct-address values are gathered once and reused for every
            // document, because BuildAndClear clears only the per-document results.
            var resultBuilder = InitializeValueBuilder(transactionData);
            // One validation instance is shared by the HL7 template keyword extraction of every
            // document in the transaction.
            var validation = new FieldValueValidation(_transactionRoot.DataAccessRoot,
                _repositoryProcessor.Properties.FailedValidation);

            foreach (var iheDocument in transactionData.IHEDocuments)
            {
                // Throws MissingDocumentEntryMetadataException when no entry matches, which stops
                // this and all later documents; documents already passed to the tracker remain
                // there.
                var documentEntry = FindDocumentEntry(iheDocument, transactionData.DocumentEntries);
                // Written to the shared transaction before rule processing, so it names this
                // document for the rest of the iteration; the next iteration overwrites it.
                _transactionRoot.Transaction.CurrentDocumentUniqueId = documentEntry.UniqueId;

                // Both calls add to the per-document results, so they must run before
                // BuildAndClear for this entry's values to be included.
                resultBuilder.ProcessRelatedAssociations(documentEntry, transactionData.Associations);
                resultBuilder.ProcessDocumentEntry(documentEntry);

                // Yields this document's values plus the shared submission-set values and empties
                // the per-document values, so the next document starts without them.
                var ruleValueResults = resultBuilder.BuildAndClear();

                var storageProperties = CreateStorageProperties(_repositoryProcessor, ruleValueResults, validation);
                // Resolves and runs the store action; it throws RepositoryException or
                // MissingDocumentException instead of returning when storage fails.
                var associationWrapper = GetDocument(documentEntry, storageProperties, iheDocument,
                    transactionData.Associations);
                var repositoryDocument = CreateRepositoryDocument(documentEntry, associationWrapper.Document,
                    storageProperties);

                _uncommittedDocuments.OnDocumentAcquired(repositoryDocument, associationWrapper);
            }
        }

        public IEnumerable<ITransactionRecord> GetTransactionRecords(ITransactionOperation operation,
            IIHETransactionData transactionData)
        {
            Guard.VerifyArgumentNotNull(operation, "operation");
            Guard.VerifyArgumentNotNull(transactionData, "transactionData");

            return IHETransaction.FinalizeTransaction(_transactionRoot.DataAccessRoot, operation, transactionData);
        }

        private RuleValueResultsBuilder InitializeValueBuilder(IIHETransactionData transactionData)
        {
            var resultBuilder = new RuleValueResultsBuilder(_transactionRoot.DataAccessRoot, _repositoryProcessor,
                transactionData.RegistryObjects);

            resultBuilder.ProcessSubmissionSet();
            resultBuilder.ProcessDirectAddress();

            return resultBuilder;
        }

        /// <summary>
        /// Compares entry UUIDs case-insensitively and takes the first match, so an entry "ABC"
        /// matches a streamed document "abc".
        /// </summary>
        private static IHEDocumentEntry FindDocumentEntry(IIHEStreamedDocument iheDocument,
            IEnumerable<IHEDocumentEntry> docEntries)
        {
            var documentEntry = docEntries.FirstOrDefault(d => string.Equals(d.EntryUUID, iheDocument.EntryUUID,
                StringComparison.OrdinalIgnoreCase));

            if (documentEntry == null)
            {
                throw new MissingDocumentEntryMetadataException(iheDocument.EntryUUID);
            }

            return documentEntry;
        }

        /// <summary>
        /// Derives the document date, keywords, document type ID, file extension and file type ID
        /// from one document's combined rule values.
        /// </summary>
        private IStorageProperties CreateStorageProperties(IRepositoryProcessor repositoryProcessor,
            IRuleValueResults ruleValueResults, FieldValueValidation validation)
        {
            var documentDate = repositoryProcessor.GetDocumentDate(ruleValueResults.AllRuleValues, DateFormatter.Instance);

            var cvKeywordData = repositoryProcessor.GetKeywordsFromCodedValues(ruleValueResults.CodeRuleValueSets);
            // Only template rule values are checked against the validation and turned into HL7
            // field keywords.
            var francisKeywords =  repositoryProcessor.GetKeywordsFromHL7Fields(validation, ruleValueResults.AllRuleValues.Where(r => r.Rule.IsTemplateRule));
            var keywordData = repositoryProcessor.GetKeywords(ruleValueResults.AllRuleValues);
            // Keywords are ordered as plain rule keywords, then HL7 field keywords, then
            // coded-value keywords. LINQ Concat is deferred, so no sequence is enumerated until
            // KeywordData is read.
            var allKeywordData = keywordData.Concat(francisKeywords.Concat(cvKeywordData));

            // FirstOrDefault passes null to GetDocumentTypeID when no code rule set is marked as
            // the document type set.
            var templateDocTypeId = repositoryProcessor.GetDocumentTypeID(ruleValueResults.CodeRuleValueSets
                .FirstOrDefault(c => c.IsDocumentTypeRuleSet));

            var mimeType = repositoryProcessor.GetMimeType(ruleValueResults.AllRuleValues);
            // Chooses the mime type's first extension marked as the repository default.
            var fileExtension = mimeType.FileExtensions.FirstOrDefault(f => f.IsRepositoryDefault);

            return new StorageProperties
            {
                DocumentDate = documentDate,
                KeywordData = allKeywordData,
                FileExtension = fileExtension.Extension,
                DocumentTypeID = templateDocTypeId,
                FileTypeID = mimeType.FileTypeID
            };
        }

        /// <summary>
        /// Wraps the stored document and copies its document, file type and revision IDs onto the
        /// shared transaction, replacing the previous document's values.
        /// </summary>
        private IRepositoryDocument CreateRepositoryDocument(IHEDocumentEntry documentEntry,
            ICoreDocumentWrapper coreDocument, IStorageProperties storageProperties)
        {
            var repositoryDocument = new IHERepositoryDocument(documentEntry, coreDocument, storageProperties.FileTypeID);

            _transactionRoot.Transaction.DocumentID = repositoryDocument.DocumentID;
            _transactionRoot.Transaction.FileTypeID = repositoryDocument.FileTypeID;
            _transactionRoot.Transaction.RevisionID = repositoryDocument.RevisionID;

            return repositoryDocument;
        }

        /// <summary>
        /// Resolves a store action from the associations, builds it, runs it and pairs the stored
        /// document with the builder's associated object.
        /// </summary>
        private IDocumentAssociation GetDocument(IHEDocumentEntry documentEntry, IStorageProperties storageProperties,
            IIHEStreamedDocument streamedDocument, IEnumerable<IAssociation> associations)
        {
            var documentProvider = new DocumentStorageProvider(storageProperties);
            var builder = new RepositoryDocumentBuilder(_transactionRoot.DataAccessRoot, documentEntry, streamedDocument,
                documentProvider, new RetrievalProvider(_transactionRoot)).ResolveStoreAction(associations);

            var repoAction = builder.Build();
            // Built before either check so the unsupported-action case and the missing-document
            // case report the same text.
            var errorMessage = FormattableString.Invariant(
                $"Unable to store document: [{documentEntry.UniqueId}] with store action: [{builder.Action}] and file type ID: [{storageProperties.FileTypeID}] ({storageProperties.FileExtension}).");

            // A null action means no supported store action exists for this entry, which is
            // reported as NotSupportedType.
            if (repoAction == null)
            {
                throw new RepositoryException(errorMessage, IHEStatusType.NotSupportedType);
            }

            var document = repoAction.ExecuteRepositoryAction();

            if (document == null)
            {
                // When the builder found retrieval results for a revision, the failure is reported
                // as a failed revision; otherwise it is reported as a failed store.
                if (builder.RetrievalResultsForRevision == null)
                {
                    throw new MissingDocumentException(errorMessage);
                }

                throw new MissingDocumentException(FormattableString.Invariant(
                    $"Unable to revise document: [{documentEntry.UniqueId}] with store action: [{builder.Action}] and file type ID: [{storageProperties.FileTypeID}] ({storageProperties.FileExtension})."));
            }

            return new DocumentAssociation(document, builder.AssociatedObject);
        }
    }
}
