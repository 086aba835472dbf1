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
namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    using System.IO;

    using Aspose.Words;

    /// <summary>
    /// An interface for an advanced service that allows for more fine-grained control over manipulating transcription edits. 
    ///
    /// -------------------------------------------------
    /// If TranscriptionEditor is not able to accomplish what you need to, please submit a request to
    /// OnBase support.
    /// -------------------------------------------------
    /// </summary>
    public interface IAdvancedTranscriptionEditor
    {
        /// <summary>
        /// Takes the specified RTF transcription and converts it into HTML format.
        /// </summary>
        /// <param name="rtfStream">An RTF transcription.</param>
        /// <returns>An HTML version of the transcription.</returns>
        Stream ConvertTranscriptionFromRtfToHtml(Stream rtfStream);

        /// <summary>
        /// Saves the specified RTF as a page in a TIFF, and returns the resulting Stream.
        /// </summary>
        /// <param name="rtfStream">An RTF transcription.</param>
        /// <returns>A Stream containing a TIFF with the specified RTF as the single page.</returns>
        Stream SaveRtfAsTiffStream(Stream rtfStream);

        /// <summary>
        /// Saves the specified <see cref="Document"/> as an RTF stream.
        /// </summary>
        /// <param name="asposeDocument">An Aspose document.</param>
        /// <returns>The RTF stream of the <see cref="Document"/>.</returns>
        Stream SaveAsRtfStream(Document asposeDocument);

        /// <summary>
        /// Proof of concept API for copying the edits from an HTML transcription edit into a copy of the original RTF revision.
        /// </summary>
        /// <param name="originalRtfRevisionStream">The original revision RTF stream.</param>
        /// <param name="htmlEditRevisionStream">The HTML edit revision.</param>
        /// <returns>A new RTF stream of the original revision with the HTML edit applied.</returns>
        Stream CopyTranscriptionEditsAsNewRtfStream(Stream originalRtfRevisionStream, Stream htmlEditRevisionStream);
    }
}
