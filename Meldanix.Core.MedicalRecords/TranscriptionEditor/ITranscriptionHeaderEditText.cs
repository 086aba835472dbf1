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
#region Using Directives


#endregion

namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    /// <summary>
    /// An interface for transcription header functionality.
    /// </summary>
    public interface ITranscriptionHeaderEditText
    {
        /// <summary>
        /// Based on the current set of transcription keywords, update relevant transcription headers with the Moiety-queried field values for a given Document.
        ///
        /// If multiple keyword types are found for a header, the first will be used.
        ///
        /// If no keyword types are found for a header, then the value for that header in the transcription will not be updated.
        /// </summary>
        /// <param name="documentID">The document ID of the document whose transcription the keywords apply to.</param>
        /// <param name="textHeaderKeywordLabelPatternSet">The <see cref="TextHeaderKeywordLabelPatternSet"/> containing the set of headers to update and their patterns.</param>
        void UpdateTextTranscriptionHeadersWithLatestKeywords(long documentID, TextHeaderKeywordLabelPatternSet textHeaderKeywordLabelPatternSet);
    }
}
