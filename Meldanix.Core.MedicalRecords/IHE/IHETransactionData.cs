/*
 * Carries one transaction's results from ProcessTransactionData to the later steps: the raw
 * registry objects, streamed documents, document entries, submission set and associations. The
 * references are set once in the constructor and exposed read-only. UpdateAllSymbolicIds rewrites
 * IDs inside these objects, and FinalizeTransaction turns the submission set, entries and
 * associations into Add records. HasMatchingDocument lets a caller detect that the first entry
 * duplicates an existing one.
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
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHETransactionData : IIHETransactionData
    {
        public IRegistryObjectList RegistryObjects { get { return _registryObjects; } }

        public IEnumerable<IIHEStreamedDocument> IHEDocuments { get { return _iheDocuments; } }

        public IEnumerable<IHEDocumentEntry> DocumentEntries { get { return _documentEntries; } }

        public IHESubmissionSet SubmissionSet { get { return _submissionSet; } }

        public IEnumerable<IHEAssociation> Associations { get { return _associations; } }

        private readonly IRegistryObjectList _registryObjects;
        /// <summary>
        /// The sequences are stored as passed, not copied, so changes made to the entries and
        /// documents after construction show through these properties.
        /// </summary>
        private readonly IEnumerable<IIHEStreamedDocument> _iheDocuments;
        private readonly IEnumerable<IHEDocumentEntry> _documentEntries;
        private readonly IHESubmissionSet _submissionSet;
        private readonly IEnumerable<IHEAssociation> _associations;

        public IHETransactionData(IRegistryObjectList registryObjects,
            IEnumerable<IIHEStreamedDocument> iheDocuments, IEnumerable<IHEDocumentEntry> documentEntries,
            IHESubmissionSet submissionSet, IEnumerable<IHEAssociation> association)
        {
            _registryObjects = registryObjects;
            _iheDocuments = iheDocuments;
            _documentEntries = documentEntries;
            _submissionSet = submissionSet;
            // ProcessTransactionData passes HasMember associations before document relationship
            // associations, so the transaction records list them in that order.
            _associations = association;
        }

        /// <summary>
        /// Returns true only when the relationship asks for a metadata check and the first document
        /// entry equals the existing one. That means a duplicate that will not be processed.
        /// </summary>
        public bool HasMatchingDocument(IDataAccessRoot root, IDocumentRelationship documentRelationship)
        {
            // Each guard returns false, so a missing relationship, a missing existing entry or no
            // request for a metadata check all count as no duplicate.
            if (documentRelationship == null)
                return false;

            if (documentRelationship.DocumentEntry == null)
                return false;

            if (!documentRelationship.MustCheckMetadata)
                return false;

            // Only the first document entry is compared, and the existing entry's attributes and
            // codes are loaded before the comparison.
            var de = DocumentEntries.FirstOrDefault();
            documentRelationship.DocumentEntry.RetrieveDocumentAttributesAndCode(root);

            if (de.Equals(documentRelationship.DocumentEntry))
            {
                IHEWriter.WriteInfo($"The current document entry with documentEntryID: [{de.EntryUUID}] is a duplicate of an existing document entry, and will not be processed.");
                return true;
            }

            return false;
        }
    }
}
