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
using System.IO;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Declares the Store methods that will be used by the Storage Provider to store Medical Records document renditions and revisions.
    /// The Document are Rendition are updated in their respective tables associated with the document.
    /// </summary>
    /// <nav>products,medical_records,med_rec_session,med_rec_interface_ext</nav>
    public class DocumentStorage : IDocumentStorage
    {
        #region Member Variables

        private readonly ISession _session;
        private readonly StorageProvider _storageProvider;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for document Storage
        /// </summary>
        /// <nav>exclude</nav>
        public DocumentStorage(ISession session)
        {
            // The storage provider needs the concrete Session, so any other ISession
            // implementation fails with a cast exception here.
            _session = session;
            _storageProvider = new StorageProvider((Session)_session);
        }

        #endregion

        #region StoreDocumentRevision

        /// <summary>
        /// Store a document on the specified document type and file type
        /// </summary>
        /// <nav>exclude</nav>
        /// <param name="document">Medical Records document to store the file on</param>
        /// <param name="stream">Stream object, should contain the image and the meta data</param>
        /// <param name="extension">Extension of image stored in the stream</param>
        /// <param name="fileType">The Type of File the stream the file is being written with</param>
        public void StoreDocumentRevision(IDocument document, Stream stream, string extension, FileTypes fileType)
        {
            // Rewind first because the caller may have read or written the stream and left its
            // position at the end.
            stream.Seek(0, SeekOrigin.Begin);
            PageData page = PageData.CreatePageDataOnStream(stream, extension);
            DocumentStorageProperties props = getDocumentStorageProperties(document, fileType);

            _storageProvider.StoreRevision(page, props);
        }

        #endregion

        #region StoreDocumentRendition

        /// <summary>
        /// Store the file as a rendtion on the document.
        /// </summary>
        /// <nav>exclude</nav>
        /// <param name="document">IDocument to store the file on</param>
        /// <param name="stream">Stream object, should contain the image and the meta data</param>
        /// <param name="extension">Extension of image stored in the stream</param>
        /// <param name="fileType">The Type of File the stream contains image data of</param>
        public void StoreDocumentRendition(IDocument document, Stream stream, string extension, FileTypes fileType)
        {
            stream.Seek(0, SeekOrigin.Begin);
            PageData page = PageData.CreatePageDataOnStream(stream, extension);
            DocumentStorageProperties props = getDocumentStorageProperties(document, fileType);

            _storageProvider.StoreRendition(page, props);
        }

        #endregion

        #region Private

        internal DocumentStorageProperties getDocumentStorageProperties(IDocument document, FileTypes fileType)
        {
            // CommitDocument is set so each stored rendition or revision is committed on the
            // document right away.
            return new DocumentStorageProperties
            {
                DocumentProperties = {CommitDocument = true, Document = document as Document},
                SystemProperties = {FileType = FileType.FromID(_session.DataSourceName, fileType)}
            };
        }

        #endregion
    }
}
