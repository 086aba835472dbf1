/*
 * Contract for writing a document's content from a stream. Its two operations take the same
 * arguments and differ only in whether the content is stored as a rendition or as a revision.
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
using Meldanix.Types;using System;using System.Collections.Generic;using System.IO;using System.Linq;namespace Meldanix.Core.MedicalRecords {
    public interface IDocumentStorage {
        /// <summary>
        /// The extension string and the FileTypes value are passed separately, so the caller
        /// supplies both for the same content.
        /// </summary>
        void StoreDocumentRendition(IDocument document, Stream stream, string extension, FileTypes fileType);
        void StoreDocumentRevision(IDocument document, Stream stream, string extension, FileTypes fileType);
    }
}
