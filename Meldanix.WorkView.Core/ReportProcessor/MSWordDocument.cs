using Meldanix.WorkView;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    /// <summary>
    /// For creating MS Word documents
    /// </summary>
    public class MSWordDocument
    {
        private DocumentFormat.OpenXml.Packaging.WordprocessingDocument _wpDocument;

        /// <summary>Initializes a new instance of the <see cref="MSWordDocument"/> class.</summary>
        /// <param name="path">The path to the template document, can be an empty string</param>
        public MSWordDocument(string path)
        {
            // The package is always created at a fixed path and the path argument is not used.
            _wpDocument = DocumentFormat.OpenXml.Packaging.WordprocessingDocument
                .Create(@"c:\sample.doc", DocumentFormat.OpenXml.WordprocessingDocumentType.Document);
            _wpDocument.AddMainDocumentPart();
            Document document = new Document();
            _wpDocument.MainDocumentPart.Document = document;
            document.Append(new Body());
            // The body receives one run of fixed text.
            document.Body.Append(new Run(new DocumentFormat.OpenXml.Wordprocessing.Text("This is my text")));
        }
    }
}
