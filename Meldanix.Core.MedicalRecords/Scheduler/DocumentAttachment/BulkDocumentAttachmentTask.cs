/*
 * Attaches a single document within the session it is given. The attach runs with keyword security
 * and document-type Entry privilege checks overridden. The attachment mode picks immediate
 * attachment or attachment of an existing document. Handlers are built anew on each Process call
 * from two flags: on success, keysets are expanded or nothing happens; on failure, a retry through
 * merged identifiers is attempted or nothing happens. The patient record cache is shared by the
 * record loaders and the attachment itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Processing unit: one instance wraps one document and its attachment settings.
    /// </summary>
    internal class BulkDocumentAttachmentTask : IProcessingTask
    {
        private readonly bool _useInactiveIdentifiersToAttemptAttachment;
        private readonly bool _expandKeysetsOnSuccess;

        internal BulkDocumentAttachmentTask(IDocument document,
                                            DocumentAttachmentJobAttachmentMode attachMode,
                                            IPatientRecordProvider cache,
                                            bool useInactiveIdentifiersToAttemptAttachment,
                                            bool expandKeysetsOnSuccess)
        {
            _useInactiveIdentifiersToAttemptAttachment = useInactiveIdentifiersToAttemptAttachment;
            _expandKeysetsOnSuccess = expandKeysetsOnSuccess;            
            // Document is null when the argument is not the concrete Document type, yet Process
            // casts it back to Document to set its session.
            Document = document as Document;
            AttachmentMode = attachMode;
            Cache = cache;
        }

        public IDocument Document { get; }

        private DocumentAttachmentJobAttachmentMode AttachmentMode { get; }

        private IPatientRecordProvider Cache { get; }

        /// <summary>
        /// Binds the document to the caller's session before the attachment object and its handlers
        /// are created.
        /// </summary>
        public void Process(Session session)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));
            ((Document)Document).Session = session;
            IMedDocumentAttachment attachment = createDocumentAttachment(session);
            // Both overrides apply only inside these using blocks and end when they are disposed.
            using ((session.Security).OverrideKeywordSecurityChecks())
            {
                using ((session.Security).OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Entry))
                {
                    // ExistingInDb and ExistingNeedsProcessing attach immediately; every other
                    // mode, including None, goes through AttachExistingDocument.
                    if (AttachmentMode == DocumentAttachmentJobAttachmentMode.ExistingInDb || AttachmentMode == DocumentAttachmentJobAttachmentMode.ExistingNeedsProcessing)
                    {
                        attachment.AttachDocumentImmediately(Document);
                    }
                    else
                    {
                        attachment.AttachExistingDocument(Document);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the attachment with handlers chosen by the two constructor flags, all bound to
        /// the same session.
        /// </summary>
        private IMedDocumentAttachment createDocumentAttachment(Session session)
        {
            IDocAttachSuccess? successHandler = null;
            if (_expandKeysetsOnSuccess)
            {
                successHandler = new ExpandKeysetsOnSuccessfulAttachment(session, new RecordLoader(session, Cache), new MedicalKeysetGenerator(session));
            }
            else
            {
                successHandler = new NoOpSuccess();
            }

            IMedicalDocumentAttachmentFailure? failureHandler = null;
            if (_useInactiveIdentifiersToAttemptAttachment)
            {
                // The retry handler is given the same success handler, so a document attached
                // through a merged identifier also gets keyset expansion when that flag is set.
                failureHandler = new ReattachFailuresViaMergedIdentifierHandler(new MergedIdentifierLookup(session), new RecordLoader(session, Cache), successHandler);
            }
            else
            {
                failureHandler = new NoOpAttachmentFailure();
            }

            // The shared cache is passed here as well, so the attachment and the record loaders
            // look up patients through one provider.
            return new Meldanix.Core.MedicalRecords.MedicalDocumentAttachment.DocumentAttachment(session, failureHandler, successHandler, Cache);
        }
    }
}
