using System;

namespace Meldanix.Core.ExternalListener
{
    /// <summary>
    /// Bits of an ERS URL's granularity for a document type (the flags of its
    /// exteventurlxdoctype row, read as ERSDocumentType.UrlGranularity).
    /// </summary>
    [Flags]
    public enum ERSDocumentGranularity : long
    {
        /// <summary>
        /// Bit 1: the URL wants deferrable (transform) events only for documents already sent
        /// once; the same bit the TPE event handler tests.
        /// </summary>
        Transform = 1L,
    }
}
