using Meldanix.Types;using System;using System.Collections.Generic;using System.IO;using System.Linq;namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// A rendition and a revision are stored through separate calls with the same arguments; the
    /// stream is passed to the call, not opened by it.
    /// </summary>
    public interface IDocumentStorage {
        void StoreDocumentRendition(IDocument document, Stream stream, string extension, FileTypes fileType);
        void StoreDocumentRevision(IDocument document, Stream stream, string extension, FileTypes fileType);
    }
}
