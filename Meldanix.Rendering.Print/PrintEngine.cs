// Stand-in for the print engine: the real one composes its output through the Document Filters
// library, whose stand-in (stubs/Meldanix.DocumentFilters) has no licence, so making the output
// canvas fails and no job is ever printed.
using System;
using System.IO;
using Meldanix.DocumentFilters;

namespace Meldanix.Rendering.Print
{
    /// <summary>
    /// Writes content pages, notes pages and page breaks to one output document on a Document
    /// Filters canvas.
    /// </summary>
    public sealed class PrintEngine : IDisposable
    {
        private readonly OutputSettings _settings;
        private DocumentFilters.DocumentFilters _filters;
        private DocumentFilters.Canvas _canvas;

        public PrintEngine(Stream output, CanvasType canvasType, OutputSettings settings)
        {
            if (output == null)
                throw new ArgumentNullException(nameof(output));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));

            _filters = new DocumentFilters.DocumentFilters();
            try
            {
                _canvas = _filters.MakeOutputCanvas(output, (int)canvasType, "");
            }
            catch
            {
                _filters.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Renders the given pages ("*" for all) of a file onto the output.
        /// </summary>
        public void AddContentPages(string file, string pages, ContentPageSettings settings)
        {
            throw new PrintEngineException("The print engine is not available in this build.");
        }

        /// <summary>
        /// Writes the notes gathered from the content pages added since the last notes page.
        /// </summary>
        public void AddNotesPage()
        {
            throw new PrintEngineException("The print engine is not available in this build.");
        }

        /// <summary>
        /// Starts the next content on a new page.
        /// </summary>
        public void AddPageBreak()
        {
            throw new PrintEngineException("The print engine is not available in this build.");
        }

        public void Dispose()
        {
            _canvas?.Dispose();
            _canvas = null;
            _filters?.Dispose();
            _filters = null;
        }
    }
}
