/*
 * Renders a document's notes as separate images and returns them as one multi-page TIFF file
 * stream. The rendering happens anew on each GetStream call, not at construction. The temporary
 * file is deleted when the returned stream is closed, or right away if rendering or saving fails.
 */
using System.IO;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Drawing;
using Meldanix.Epic.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Epic.ROI.Services.Models
{
    internal sealed class NoteData : IStreamData
    {
        private const int KILOBYTE = 1024;
        /// <summary>
        /// Buffer size for the FileStream returned to the caller, 4 × 1024 = 4096 bytes.
        /// </summary>
        private const int BUFFER_SIZE = 4 * KILOBYTE;

        /// <summary>
        /// Shared by all instances, so every call renders notes for every page.
        /// </summary>
        private readonly static PageRangeSet _allPagesPageRangeSet = PageRangeSet.AllPages();
        private readonly Session _session;
        private readonly Document _document;

        public NoteData(Session session, Document document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            _session = session;
            _document = document;
        }

        public string MimeType
        {
            get { return "image/tiff"; }
        }

        public Stream GetStream()
        {
            return loadMultipageNotesTiff(_session, _document);
        }

        private static Stream loadMultipageNotesTiff(Session session, Document document)
        {
            var rendition = document.GetRenditionForRelease(session);

            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            // Stays null until images exist, so the catch block and the final FileStream know
            // whether a temp file was made.
            TempFileStorage.TempFile noteImageHelper = null;
            try
            {
                // The rendered images are disposed when this block ends, after they have been
                // saved and before the file is reopened.
                using (var noteImages =
                    new DisposableCollection<IImage>(
                        NoteDrawer.RenderNoteTextAsSeparateImage(session, rendition, _allPagesPageRangeSet)))
                {
                    // If we didn't render anything, return an empty stream.
                    if (noteImages.Count == 0)
                    {
                        TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.NoteData,
                            $"DocumentID '{document.ID}' does not have any notes to print after the document.");
                        // The caller gets an empty stream, but MimeType still reports
                        // "image/tiff".
                        return Stream.Null;
                    }

                    noteImageHelper = session.GetTempFileStorage().CreateNewTempFile("tif", false);

                    var imageLoadProps = new ImageSaveProps
                    {
                        FileType = ImageFileType.FILETYPE_TIF_MULTI,
                        FileName = noteImageHelper.FilePath,
                    };

                    // Every image is saved with the same file path and the multi-page TIFF file
                    // type.
                    foreach (var image in noteImages)
                    {
                        image.SaveToFile(imageLoadProps);
                    }
                }
            }
            catch
            {
                // On failure the temp file helper is disposed and the original exception is
                // rethrown; on success it is left alone and the stream's DeleteOnClose removes the
                // file.
                noteImageHelper?.Dispose();
                throw;
            }

            // FileShare.None keeps others from opening the file while it is read, and
            // DeleteOnClose removes it once the stream is closed.
            return new FileStream(noteImageHelper.FilePath, FileMode.Open, FileAccess.Read, FileShare.None, BUFFER_SIZE, FileOptions.DeleteOnClose);
        }

    }
}
