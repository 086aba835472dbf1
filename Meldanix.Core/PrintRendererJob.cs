/*
 * Holds one rendition, its page settings and a temporary file path. All three are set only by the
 * constructor, and StagedPrintJobs deletes the file when it is disposed.
 */
using Meldanix.Rendering.Print;

namespace Meldanix.Core
{
    public class PrintRendererJob
    {
        public Rendition Rendition { get; private set; }
        public ContentPageSettings Settings { get; private set; }
        public string TempFile { get; private set; }

        public PrintRendererJob(Rendition rendition, ContentPageSettings settings, string tempFile)
        {
            TempFile = tempFile;
            Rendition = rendition;
            Settings = settings;
        }
    }

}
