/*
 * Adapts the viewer's signature requests to the core signature services. Each method casts the
 * IDocument to the concrete Document and uses its session or data-source name to fetch signature
 * definitions, image locations, expanded signature text or the current user's stored signature
 * item. Only GetExpandedString passes the document itself along.
 */
using Meldanix.Common;
using Meldanix.Core.Canvas;
using Meldanix.Core.Signatures;
using Meldanix.Canvas.Foundation.Services.DocumentViewer;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class SignatureProvider : Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces.ISignatureProvider
    {
        public string GetExpandedString(IDocument document, ISignatureDefinition signatureDefintion)
        {
            // The cast throws if the caller passes an IDocument that is not a Document.
            var meldanixDocument = (Document)document;

            return SignatureHelper.GetExpandedString(
                meldanixDocument, 
                meldanixDocument.Session, 
                signatureDefintion.SignatureText);
        }

        public IEnumerable<ISignatureDefinition> GetSignatureDefintitions(IDocument document)
        {
            // Definitions are keyed by data source and document-type ID, so documents of one type
            // in one data source get the same list.
            return SignatureDefinitions.GetUpdatedSignatureDefinitionsForDocumentType(
                ((Meldanix.Core.Document)document).Session.DataSourceName,
                document.DocumentType.ID);
        }

        public long GetSignatureItemNum(
            IDocument document,
            ISignatureDefinition signatureDefintion)
        {
            // Looks up the stored signature for the current session user, not for the document's
            // owner.
            var session = ((Document)document).Session;
            // A data-access object is resolved from the registry and created for the session's
            // data source on every call.
            var signatures = SignatureDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            var storedSignature = signatures.GetStoredSignature(
                session, 
                signatureDefintion.SignatureType, 
                session.User.ID);

            // Returns 0 when the user has no stored signature of this type.
            if (storedSignature == null)
            {
                return 0;
            }

            return storedSignature.itemnum;
        }

        public IEnumerable<ISignatureImageLocation> GetSignatureLocationsForSignatureDefinition(
            IDocument document,
            ISignatureDefinition signatureDefiniton)
        {
            // The document supplies only the data source; the lookup is keyed by the definition's
            // ID.
            return SignatureImageLocations.GetUpdatedSignatureLocationsForSignatureDef(
                ((Document)document).Session.DataSourceName,
                signatureDefiniton.SignatureDefinitionID);
        }
    }
}
