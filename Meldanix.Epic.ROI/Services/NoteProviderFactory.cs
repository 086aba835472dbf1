/*
 * Chooses how notes are handled from one setting. When the setting is true, each call returns a
 * provider that yields note data for documents with printable notes. When it is false, each call
 * returns a provider that yields null and writes an info trace.
 */
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    internal sealed class NoteProviderFactory : INoteProviderFactory
    {
        private readonly bool _printNotesAfterDocument;

        public NoteProviderFactory(bool printNotesAfterDocument)
        {
            _printNotesAfterDocument = printNotesAfterDocument;
        }

        /// <summary>
        /// Each call creates a new provider instance; the trace message is written on every call
        /// that chooses the default.
        /// </summary>
        public INoteDataProvider GetNoteDataProvider()
        {
            if (_printNotesAfterDocument)
            {
                return new PrintNotesDataProvider();
            }

            TraceWriterProvider.Current.WriteInfo(ROITraceCategory.NoteData,
                $"Notes will not be printed after the document, based on External System settings.");

            return new DefaultNotesDataProvider();
        }
    }
}
