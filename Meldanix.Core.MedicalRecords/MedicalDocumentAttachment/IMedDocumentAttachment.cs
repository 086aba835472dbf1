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
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    ///     Provides an interface to express the current state of our document attachment.  Hides any/all complexity of how
    ///     the document was attached and from where the information was derived
    /// </summary>
    public interface IMedDocumentAttachment
    {
        /// <summary>
        ///     Removes a Document from Startup's attachment service
        /// </summary>
        /// <param name="document"></param>
        void UnAttachDocument(Document document);

        /// <summary>
        ///     Attach a document immediately
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        IDocAttachResults AttachDocumentImmediately(IDocument document);

        /// <summary>
        ///     Attaches an existing document when its parameters/keywords change
        /// </summary>
        /// <param name="document"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        /// <exception cref="Startup.Core.Exception.HypermediaSystemException"></exception>
        IDocAttachResults AttachExistingDocument(IDocument document, EventManager.DocumentEventProperties properties = null);

        /// <summary>
        ///     Attach a job only document
        /// </summary>
        /// <param name="document"></param>
        /// <param name="forceAttachment"></param>
        /// <returns></returns>
        bool AttachLockedDocument(Document document, bool forceAttachment);
    }
}
