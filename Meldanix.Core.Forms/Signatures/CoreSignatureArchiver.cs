/*
 * Stores signature images as system Signature documents, links them to signed renditions, and
 * reads them back. Archiving encodes a bitmap as PNG if needed and stores it as a new document
 * with the store privilege check overridden. It then writes the new document ID onto the
 * SignatureInstance and inserts that instance. Reading looks up the instance by document,
 * revision, file type and definition IDs, then loads the linked document with view, export and
 * query checks overridden and copies its first page into a new stream. Data access objects are
 * created on each call for the session's data source.
 */
using Meldanix.Common.Core.Signatures;
using Meldanix.Core.Signatures;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Forms.Signatures
{
    class CoreSignatureArchiver : ISignatureArchiver
    {
        private readonly Session _session;

        public CoreSignatureArchiver(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// The bitmap is encoded as PNG into a temporary memory stream that is disposed once the
        /// other overload returns, so that overload must finish reading it before returning.
        /// </summary>
        public long ArchiveSignatureImage(SignatureInstance signature, System.Drawing.Bitmap image)
        {
            using (var imageStream = new System.IO.MemoryStream())
            {
                image.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
                // Saving leaves the position at the end; rewinding lets the stored page start at
                // the PNG data.
                imageStream.Seek(0, System.IO.SeekOrigin.Begin);

                return ArchiveSignatureImage(signature, imageStream);
            }
        }

        /// <summary>
        /// Returns the ID of the newly stored image document. That ID is also written onto the
        /// passed signature before the insert, so the caller's instance carries the link
        /// afterwards.
        /// </summary>
        public long ArchiveSignatureImage(Meldanix.Common.Core.Signatures.SignatureInstance signature, System.IO.Stream imageStream)
        {
            //Create the native PNG document and get its document ID
            var storageProvider = new StorageProvider(_session);
            var props = new DocumentStorageProperties();

            // The document type, file type and document date come from the data source's system
            // Signature type and clock, not from the caller.
            var type = DocumentType.GetSystemDocumentType(_session.DataSourceName,
                Meldanix.Common.Core.SystemDocumentTypes.Signature);
            props.DocumentProperties.DocumentType = type;
            props.SystemProperties.FileType = type.FileType;
            props.SystemProperties.DocumentDate =
                DataSource.GetDataSourceTime(_session.DataSourceName);

            Document doc = null;

            using (PageData pageData = PageData.CreatePageDataOnStream(imageStream, "png"))
            {
                /* Workaround: PageData.CreatePageData doesn't seek to the beginning of the stream by default
                    * This affects StorageProvider.CreatePageLinearStored as it does stream.Seek(currentPosition)
                    * and won't handle cases where the input stream is at the end
                    * Setting the position to the beginning should be safe as it is what most callers would expect.
                    */
                if (pageData.Stream.CanSeek)
                {
                    pageData.Stream.Position = 0;
                }

                // The override is scoped to the using block, so only the store call runs with the
                // StoreDocuments check overridden.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege
                           .StoreDocuments))
                {
                    doc = storageProvider.StoreNewDocument(pageData, props);
                }
            }

            //Make the database call to store the association
            signature.SignatureImageDocumentID = doc.ID;

            // The insert is reached only after the document is stored; if storing throws, no
            // signature instance is inserted.
            var signatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(this._session.DataSourceName);
            signatureDataAccess.Insert(signature);

            return doc.ID;
        }

        public System.IO.Stream GetSignatureImage(Meldanix.Core.Rendition rendition, Meldanix.Common.Core.Signatures.SignatureDefinition definition)
        {
            if (rendition == null)
            {
                throw new ArgumentNullException("rendition");
            }

            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            // After the null checks, the rendition supplies the document, revision and file type
            // IDs, and the definition supplies its own ID for the lookup.
            return GetSignatureImage(rendition.DocumentID, rendition.RevisionID, rendition.FileTypeID, definition.ID);
        }

        public System.IO.Stream GetSignatureImage(long documentID, long revisionID, long fileTypeID, long definitionID)
        {
            Meldanix.Common.Core.Signatures.SignatureInstance sigInstance = null;

            var signatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);

            sigInstance = signatureDataAccess.GetSignatureInstance(documentID, revisionID, fileTypeID, definitionID);

            // With no stored instance there is no image, so null is returned without loading any
            // document.
            if (sigInstance == null)
            {
                return null;
            }

            //Get the PNG document and render out a page

            Document sigDoc;
            DocumentDataProvider dataProvider;
            Rendition rendition;

            // Both overrides cover only loading the document and its default rendition; the page
            // read below runs outside them.
            using (
                _session.Security.OverrideDocumentTypePrivilegeChecks(new List<Meldanix.DocumentPrivilege>
                {
                    Meldanix.DocumentPrivilege.Export, Meldanix.DocumentPrivilege.View
                }))
            using (this._session.Security.OverrideDocumentQuerySecurityChecks())
            {

                sigDoc = Document.FromID(_session, sigInstance.SignatureImageDocumentID);
                dataProvider = new DocumentDataProvider(this._session);
                rendition = sigDoc.DefaultRenditionOfLatestRevision;
            }

            var pageProps = new GetPageProperties();
            // Requests the page in its native format, returning the raw stored image where
            // possible.
            pageProps.GeneralProperties.ContentType = Core.ContentType.NativeFormat;
            pageProps.ImageProperties.ReturnRawImageIfPossible = true;

            using (PageData page = dataProvider.GetPage(rendition, 0, pageProps))
            {
                // The page is disposed when this block ends, so its content is copied into a new,
                // rewound memory stream that the caller owns and must dispose.
                var stream = new System.IO.MemoryStream();
                page.Stream.CopyTo(stream);
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                return stream;
            }
        }

        public SignatureInstance GetSignature(Rendition rendition,
            Meldanix.Common.Core.Signatures.SignatureDefinition definition)
        {
            if (rendition == null)
            {
                throw new ArgumentNullException(nameof(rendition));
            }

            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }

            return GetSignature(rendition.DocumentID, rendition.RevisionID, rendition.FileTypeID,
                definition.ID);
        }

        /// <summary>
        /// Performs the same instance lookup as the image overload but returns the
        /// SignatureInstance itself instead of its image.
        /// </summary>
        public SignatureInstance GetSignature(long documentID, long revisionID, long fileTypeID,
            long definitionID)
        {
            var signatureDataAccess =
                SignatureDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);

            return signatureDataAccess.GetSignatureInstance(documentID, revisionID, fileTypeID, definitionID);
        }
    }
}
