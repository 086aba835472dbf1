using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Meldanix.Drawing;

namespace Meldanix.PDF
{
    /// <summary>
    /// The in-process PDF service: carries out each <see cref="IPDF"/> operation with the
    /// Datalogics PDF library through <see cref="PDFDocument"/>. Each instance holds a library
    /// instance from <see cref="PDFLibrary.GetPDFLibrary"/> and releases it in Dispose.
    /// </summary>
    public class DatalogicsPDF : IPDF
    {
        /// <summary>
        /// The resolution pages are rendered at when the caller names none.
        /// </summary>
        public static readonly int DEFAULT_DPI = 200;

        private IDisposable _library = PDFLibrary.GetPDFLibrary();

        /// <summary>
        /// Finds the library's installation from <paramref name="libraryDirectory"/> and loads it once
        /// for the process; see <see cref="PDFLibrary.InitializePDFLibraryInstance"/>.
        /// </summary>
        public static bool InitializePDFLibraryInstance(string libraryDirectory, bool initOnThread)
        {
            return PDFLibrary.InitializePDFLibraryInstance(libraryDirectory, initOnThread);
        }

        public long GetPageCount(Stream stream)
        {
            using (var document = new PDFDocument(stream, true))
            {
                return document.PageCount;
            }
        }

        /// <summary>
        /// The library offers no list of its fonts here: <paramref name="fonts"/> stays as it is,
        /// and the result is false.
        /// </summary>
        public bool EnumerateAvailableFonts(List<string> fonts)
        {
            return false;
        }

        /// <summary>
        /// Renders page <paramref name="pageNumber"/> (1 based); null when the document has no such page.
        /// </summary>
        public IImage GetImage(Stream stream, long pageNumber, ImageRenderingProperties props)
        {
            using (var document = new PDFDocument(stream, true))
            {
                using (PDFPage page = document.GetPage((int)pageNumber - 1))
                {
                    return page == null ? null : page.GetImage(props);
                }
            }
        }

        public Stream GeneratePDFPacket(Stream stream, PDFPacketProperties props)
        {
            return new PDFDocumentPacket().generatePDFPacket(stream, props);
        }

        /// <summary>
        /// The converted document in a temporary file that is deleted when the stream is closed.
        /// </summary>
        public Stream ConvertXPSToPDF(string XPSFilename)
        {
            using (var document = new PDFDocument(XPSFilename, PDFLibrary.JobOptionsFilename))
            {
                return openTemporary(document.Save(PDFDocument.PDFContentType.PDF));
            }
        }

        /// <summary>
        /// Joins the files <paramref name="listOfFiles"/>, in their order, into one new PDF file and
        /// returns its path; the caller owns the file. A file that is not a PDF is an image: each of
        /// its pages becomes a page.
        /// </summary>
        public string CreatePDF(List<string> listOfFiles)
        {
            using (var document = new PDFDocument())
            {
                foreach (string file in listOfFiles)
                {
                    var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                    using (var source = new PDFDocument(isPDF(stream) ? stream : global::Meldanix.Core.PDF.Datalogics.PDFUtility.CreatePDFFromImageStream(stream, new global::Meldanix.Core.PDFGeneratorProperties())))
                    {
                        document.Append(source);
                    }
                    stream.Dispose();
                }
                return document.Save(PDFDocument.PDFContentType.PDF);
            }
        }

        /// <summary>
        /// Renders every page at <paramref name="dpi"/> (<see cref="DEFAULT_DPI"/> when it is not
        /// positive, and then set to it) into one multi-page TIFF file, deleted when the stream is closed.
        /// </summary>
        public FileStream CreateTiffFromPDFStream(Stream stream, ref int dpi)
        {
            if (dpi <= 0)
            {
                dpi = DEFAULT_DPI;
            }
            var props = new ImageRenderingProperties { DotsPerInch = dpi };
            string tiffFile = Common.TempFileStorage.GetFullTempFileName("tif");
            var pages = new List<System.Drawing.Image>();
            try
            {
                using (var document = new PDFDocument(stream, true))
                {
                    for (int index = 0; index < document.PageCount; index++)
                    {
                        using (PDFPage page = document.GetPage(index))
                        using (IImage image = page.GetImage(props))
                        {
                            var saveProps = new ImageSaveProps { FileType = ImageFileType.TIFF };
                            pages.Add(System.Drawing.Image.FromStream(image.SaveToMemoryStream(saveProps)));
                        }
                    }
                }
                saveMultiPageTiff(pages, tiffFile);
            }
            finally
            {
                foreach (System.Drawing.Image page in pages)
                {
                    page.Dispose();
                }
            }
            return openTemporary(tiffFile);
        }

        private static void saveMultiPageTiff(List<System.Drawing.Image> pages, string fileName)
        {
            if (pages.Count == 0)
            {
                throw new InvalidDataException("The PDF document has no pages.");
            }
            ImageCodecInfo tiffCodec = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Tiff.Guid);
            using (var parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                pages[0].Save(fileName, tiffCodec, parameters);
                parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                for (int index = 1; index < pages.Count; index++)
                {
                    pages[0].SaveAdd(pages[index], parameters);
                }
                parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                pages[0].SaveAdd(parameters);
            }
        }

        /// <summary>
        /// Applies the page assemblies, then the watermarks, to the document and writes the result
        /// to <paramref name="output"/>.
        /// </summary>
        public bool ProcessPDF(Stream stream, Stream output, List<PageAssemblyAttributes> pageAssemblyList, List<WatermarkAttributes> watermarkList)
        {
            using (var document = new PDFDocument(stream, true))
            {
                if (pageAssemblyList != null)
                {
                    foreach (PageAssemblyAttributes assembly in pageAssemblyList)
                    {
                        PDFDocumentActions.ProcessPageAssembly(document.Document, assembly);
                    }
                }
                if (watermarkList != null)
                {
                    foreach (WatermarkAttributes watermark in watermarkList)
                    {
                        PDFDocumentActions.ProcessWatermark(document.Document, watermark);
                    }
                }
                document.Save(output, PDFDocument.PDFContentType.PDF);
            }
            return true;
        }

        /// <summary>
        /// Fills in the size, in points, of page <see cref="PageInfoProperties.PageNumber"/> (1 based).
        /// </summary>
        public void GetPageInfo(Stream stream, PageInfoProperties props)
        {
            using (var document = new PDFDocument(stream, true))
            using (PDFPage page = document.GetPage((int)props.PageNumber - 1))
            {
                if (page != null)
                {
                    props.Width = page.DatalogicsPage.MediaBox.Width;
                    props.Height = page.DatalogicsPage.MediaBox.Height;
                }
            }
        }

        /// <summary>
        /// Page <paramref name="pageNumber"/> (1 based) of the document, or the whole document when
        /// it is not positive, saved as <paramref name="contentType"/> to a temporary file whose
        /// path is returned; the caller owns the file.
        /// </summary>
        public string GetPDFFromStream(Stream stream, long pageNumber, PDFDocument.PDFContentType contentType)
        {
            using (var document = new PDFDocument(stream, true))
            {
                if (pageNumber <= 0)
                {
                    return document.Save(contentType);
                }
                using (var single = new PDFDocument())
                using (PDFPage page = document.GetPage((int)pageNumber - 1))
                {
                    if (page == null)
                    {
                        throw new ArgumentOutOfRangeException("pageNumber");
                    }
                    single.Append(page);
                    return single.Save(contentType);
                }
            }
        }

        /// <summary>
        /// Burns each markup image onto its page and returns the path of the resulting PDF file;
        /// the caller owns the file. Editing stays subject to the PDF library's own licence:
        /// <paramref name="bypassEditLicense"/> grants nothing here.
        /// </summary>
        public string ApplyMarkupsToPDF(Stream stream, List<MarkupRenderingInformation> markups, bool bypassEditLicense = false)
        {
            using (var document = new PDFDocument(stream, true))
            {
                foreach (MarkupRenderingInformation markup in markups)
                {
                    document.ApplyStampToPage(markup);
                }
                return document.Save(PDFDocument.PDFContentType.PDF);
            }
        }

        private static bool isPDF(Stream stream)
        {
            var signature = new byte[4];
            int read = stream.Read(signature, 0, signature.Length);
            stream.Position = 0;
            return read == 4 && signature[0] == '%' && signature[1] == 'P' && signature[2] == 'D' && signature[3] == 'F';
        }

        private static FileStream openTemporary(string fileName)
        {
            return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete, 4096, FileOptions.DeleteOnClose);
        }

        public void Dispose()
        {
            if (_library != null)
            {
                _library.Dispose();
                _library = null;
            }
        }
    }
}
