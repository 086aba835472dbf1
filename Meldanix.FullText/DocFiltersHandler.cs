/*
 * Wraps one process-wide Document Filters engine that renders documents into HTML files.
 * Initialize builds the engine and a temp-file store once under a lock, and Close releases both.
 * ConvertToHTML5 calls Initialize itself, so callers need not initialize first, and a conversion
 * after Close initializes again. A conversion reads the source stream, renders it page by page
 * into a new temporary HTML file and hands that file's stream back.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.DocumentFilters;
using System;
using System.IO;

namespace Meldanix.FullText
{
    public static class DocFiltersHandler
    {
        private const string DF_LICENSE = "YOUR-DOCUMENT-FILTERS-LICENSE-KEY";

        // HTML Options
        private const string EMBED_IMAGES = "HTML_INLINE_IMAGES=On";

        private static DocumentFilters.DocumentFilters _docFilters;
        private static readonly object _lockObject = new object();
        /// <summary>
        /// Both this flag and _docFilters must be set for IsInitialized to be true. Close clears
        /// both.
        /// </summary>
        private static bool _initialized = false;

        private static TempFileStorage _tempFileStorage;

        public static bool IsInitialized
        {
            get { return _initialized && _docFilters != null; }
        }

        public static void Initialize()
        {
            // Double-checked locking: the unlocked test skips the lock once the engine is ready.
            // The inner test stops two threads that both passed the first check from building two
            // engines.
            if (!IsInitialized)
            {
                lock (_lockObject)
                {
                    if (!IsInitialized)
                    { // Check again in case it's changed while we waited for the lock
                        Log.WriteDebug("Full-Text Initializing Doc Filters");
                        _docFilters = new DocumentFilters.DocumentFilters();
                        _docFilters.Initialize(DF_LICENSE, ".");
                        _tempFileStorage = new TempFileStorage();
                        _initialized = true;
                        Log.WriteDebug("Doc Filters Initialized");
                    }
                }
            }
        }

        public static void Close()
        {
            if (IsInitialized)
            {
                _docFilters.Close();
                _initialized = false;
                _docFilters = null;
                _tempFileStorage.Dispose();
            }
        }

        public static System.IO.Stream ConvertToHTML5(System.IO.Stream source, bool embedImages = false)
        {
            // Stream.Null is rejected along with null, since it has no content to render.
            if (source == null || source == Stream.Null)
                throw new ArgumentNullException("source");

            Initialize();

            using (new Log.Performance("DF HTML5 Render"))
            {
                // The destination exists before rendering so the output canvas can write straight
                // into it. The caller owns the returned stream.
                Stream destination = _tempFileStorage.CreateNewTempFile(ExtensionString.html, true).GetStream(false);

                using (Extractor extractor = _docFilters.GetExtractor(source))
                using (DocumentFilters.Canvas html_out = _docFilters.MakeOutputCanvas(destination, isys_docfilters.IGR_DEVICE_HTML, ""))
                {
                    // Inline images are requested only when embedImages is true. Otherwise an
                    // empty option string is passed.
                    string options = embedImages ? EMBED_IMAGES : string.Empty;
                    extractor.Open(isys_docfilters.IGR_BODY_AND_META | isys_docfilters.IGR_FORMAT_IMAGE, options);
                    // The page count is re-read on each pass. Each page is disposed as soon as it
                    // has been rendered.
                    for (int pageIndex = 0; pageIndex < extractor.GetPageCount(); pageIndex++)
                    {
                        using (Page page = extractor.GetPage(pageIndex))
                        {
                            html_out.RenderPage(page);
                        }
                    }
                }

                // The source is closed here after rendering, so callers cannot reuse it. If
                // rendering throws, this line is skipped and the source stays open.
                source.Close();

                return destination;
            }
        }
    }
}
