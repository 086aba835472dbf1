using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Collections.Immutable;

namespace Meldanix.Core
{
    /// <summary>
    /// Statuses available for documents being submitted to the Ad Hoc OCR Service
    /// </summary>
    public enum AdHocOcrDocumentStatus : long
    {
        /// <summary>
        /// Item has been uploaded and is awaiting processing
        /// </summary>
        Awaiting = 0,

        /// <summary>
        /// Item is next in line to be processed
        /// </summary>
        Pending = 1,

        /// <summary>
        /// Item is currently being OCR'd
        /// </summary>
        Processing = 2,
    }
}
