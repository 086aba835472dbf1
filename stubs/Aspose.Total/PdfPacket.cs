// Stand-in for the parts of Aspose.Pdf a PDF packet is built with: an empty document, its pages and
// their paragraphs (an image by file), the open action, and the file editor that concatenates
// documents. As for the rest of the stand-in, no document can be read, merged or saved: those
// calls throw.
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Pdf.Annotations;

namespace Aspose.Pdf
{
    public partial class Document
    {
        /// <summary>An empty document.</summary>
        public Document()
        {
        }

        public Document(Stream stream)
        {
            throw new NotSupportedException(NoConversion);
        }

        public PageCollection Pages { get; } = new PageCollection();

        public IAppointment OpenAction { get; set; }

        public void Save(string outputFileName)
        {
            throw new NotSupportedException(NoConversion);
        }
    }

    public class PageCollection : List<Page>
    {
        /// <summary>Adds an empty page at the end and returns it.</summary>
        public new Page Add()
        {
            Page page = new Page();
            base.Add(page);
            return page;
        }
    }

    public class Page
    {
        public Paragraphs Paragraphs { get; } = new Paragraphs();
    }

    public abstract class BaseParagraph
    {
    }

    public class Paragraphs : List<BaseParagraph>
    {
    }

    /// <summary>An image paragraph, taken from a file.</summary>
    public class Image : BaseParagraph
    {
        public string File { get; set; }
    }
}

namespace Aspose.Pdf.Annotations
{
    /// <summary>An action or destination (a document's open action).</summary>
    public interface IAppointment
    {
    }
}

namespace Aspose.Pdf.Facades
{
    public class PdfFileEditor
    {
        public bool KeepFieldsUnique { get; set; }

        public bool CopyOutlines { get; set; }

        public bool MergeDuplicateOutlines { get; set; }

        public bool Concatenate(Document[] src, Document dest)
        {
            throw new NotSupportedException("The Aspose.Pdf stand-in does no conversion: it cannot merge documents.");
        }
    }
}
