#if (!LTC_EXTERNAL)
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Meldanix.Common;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Rendering;
using Datalogics.PDFL;
using Meldanix.Common.Core;
using Meldanix.PDF;
using System.Web;
using System.Drawing;
using Meldanix.Common.Core.Signatures;
using Meldanix.Types;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.PDF.Datalogics
{
    using Document = global::Datalogics.PDFL.Document;

    public static class PDFUtility
    {
        public static readonly int DEFAULT_DPI = 200;

        /// <summary>
        /// Determines if the provided file type is a valid PDF type that this rendering provider can convert to PDF prior to rendering. Dependent on Datalogics.PDFL.dll assembly.
        /// </summary>
        /// <param name="type">File Type to check</param>
        /// <returns>True if this can be converted to PDF, False otherwise</returns>
        public static bool CanConvertToPDFUsingDatalogics(FileType type)
        {
            switch (type.DisplayType)
            {
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Static initialization methods.  This causes the PDF library to be initialized once per
        /// AppDomain.  Trying to initialize multiple times causes errors for some reason, so the
        /// first code to run should run this to load the library.
        /// </summary>
        public static bool InitializeMainPDFLibraryInstance()
        {
            bool retVal = false;
            using (var pdfService = RenderEngine.PDFService())
            {
                if (pdfService is DatalogicsPDF)
                {
                    TraceLogWriter.Write("AppDomain: " + HttpRuntime.AppDomainAppId);
                    retVal = DatalogicsPDF.InitializePDFLibraryInstance(FilePathUtils.CurrentExecutingDirectory, true);
                }
            }
            return retVal;
        }

        private static void InitializeCallback()
        {
        }

        /// <summary>
        /// This enumerates the fonts available on the current system.
        /// </summary>
        /// <param name="list">The list of available fonts</param>
        /// <returns>Always false</returns>
        public static bool EnumerateAvailableFonts(List<string> list)
        {
            bool retVal = false;
            try
            {
                using (var pdfService = RenderEngine.PDFService())
                {
                    pdfService.EnumerateAvailableFonts(list);
                }                
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex,"Error using Datalogics PDF for RenderEngine.PDFService()",LogLevel.Error);
            }
            return retVal;
        }

        /// <summary>
        /// Takes a PDF file (as a stream) and tells you how many pages are in it
        /// </summary>
        /// <param name="stream">The stream for the PDF document</param>
        /// <returns>The number of pages in the document</returns>
        public static long GetPageCount(Stream stream)
        {
            long pageCount = 0;
            try
            {
                using (var pdfService = RenderEngine.PDFService())
                {
                    pageCount = pdfService.GetPageCount(stream);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, "Error Get PDF Page count for Datalogics PDF.", LogLevel.Error);
            }
            return pageCount;                
        }

        /// <summary>
        /// Converts a page from the PDF to an image that we can work with in memory.
        /// </summary>
        /// <param name="stream">The PDF</param>
        /// <param name="pageNumber">The page to pull out (1 based, not zero based)</param>
        /// <returns>The image</returns>
        public static IImage GetImage(Stream stream, long pageNumber)
        {
            return GetImage(stream, pageNumber, null);
        }

        /// <summary>
        /// Converts a page from the PDF to an image that we can work with in memory.
        /// </summary>
        /// <param name="stream">The PDF</param>
        /// <param name="pageNumber">The page to pull out (1 based, not zero based)</param>
        /// <param name="props">Rendering props</param>
        /// <returns>The image</returns>
        public static IImage GetImage(Stream stream, long pageNumber, IGetPageProperties props)
        {
            Meldanix.Drawing.IImage image = null;
            try
            {
                ImageRenderingProperties imageProps = ConvertPagePropertiesForPDF(props);
                using (var pdfService = RenderEngine.PDFService())
                {
                    image = pdfService.GetImage(stream, pageNumber, imageProps);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, "Error running Datalogics PDF GetImage.", LogLevel.Error);
            }
            
            return image;
        }

        /// <summary>
        /// Takes a pdf stream and returns a stream for an image of the page requested
        /// </summary>
        /// <param name="stream">The pdf we're pulling a page out of</param>
        /// <param name="pageNumber">the page we need</param>
        /// <param name="props">The Props describing how you want to pull out a page</param>
        /// <returns>The page requested as a converted image, as a stream</returns>
        public static PageData GetPage(Stream stream, long pageNumber, GetPageProperties props)
        {
            PageData retVal = null;
            using (ImageUtility.SetJpegCompressionQuality(props.ImageProperties.CompressionQuality))
            {
                // This tells us what JPeg Compression Quality to render this image at when performing the render. This compression is combined with the usual JPG compression later (when we save to memory as JPEG)
                using (Meldanix.Drawing.IImage img = GetImage(stream, pageNumber, props))
                {
                    string fileName = string.Empty;
                    string fileExtension = string.Empty;
                    props.GeneralProperties.ContentType = ContentType.TiffImage;
                    ImageFileType mimeType = ImageUtilities.DetermineOutputImageFileType(props, img, out fileName, out fileExtension);

                    if (props.GeneralProperties.PageSectionExtent != null)
                    {
                        img.SetCropRectangle(props.GeneralProperties.PageSectionExtent.X
                                                , props.GeneralProperties.PageSectionExtent.Y
                                                , props.GeneralProperties.PageSectionExtent.Width
                                                , props.GeneralProperties.PageSectionExtent.Height);
                    }

                    ImageSaveProps imgProps = new ImageSaveProps {FileType = mimeType, JPEGTIFFSystemSetting = false};

                    retVal = PageData.CreatePageDataOnBytes(img.SaveToMemory(imgProps), Meldanix.Common.Core.ExtensionString.tif);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Converts an XPS file to a PDF to be read through to Datalogics PDF for processing.
        /// </summary>
        /// <param name="XPSFilename">The filename to the XPS file that is stored on disk</param>
        /// <returns>A stream that points to the XPS document converted to a PDF</returns>
        public static Stream ConvertXPSToPDF(string XPSFilename)
        {
            Stream VirtualPDFStream = null;
            try
            {
                using (var pdfService = RenderEngine.PDFService())
                {
                    VirtualPDFStream = pdfService.ConvertXPSToPDF(XPSFilename);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, "Error converting XPS to PDF using Datalogics PDF Library", LogLevel.Error);
                if (VirtualPDFStream != null)
                {
                    VirtualPDFStream.Dispose();
                    VirtualPDFStream = null;
                }
            }
            return VirtualPDFStream;
        }

        /// <summary>
        /// Creates an unencrypted TIFF file on disk from a PDF document supplied via a stream
        /// </summary>
        /// <param name="stream">The stream that contains the PDF to be converted to a TIFF.</param>
        /// <param name="dpi">The DPI that the PDF was converted to TIFF at (this should be reported to the user when displayed)</param>
        /// <returns>A filestream on disk that contains the unencrypted TIFF.</returns>
        public static FileStream CreateTiffFromPDFStream(Stream stream, out int dpi)
        {
            FileStream fs = null;
            dpi = PDFUtility.DEFAULT_DPI;
            try
            {
                using (var pdfService = RenderEngine.PDFService())
                {
                    fs = pdfService.CreateTiffFromPDFStream(stream, ref dpi);
                }

            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, "Error converting PDF to TIFF using Datalogics PDF Library", LogLevel.Error);
            }
            return fs;
        }

        /// <summary>
        /// Creates a page data object that has a tiff document of the requested rendition as a PDF file backing it
        /// </summary>
        /// <param name="rendition">The rendition in OnBase</param>
        /// <returns>A pagedata object backed by a tiff file</returns>
        public static PageData CreateTiffFromPDFRendition(Session session, Rendition rendition, out int dpi)
        {
            DocumentDataProvider dc = new DocumentDataProvider(session);
            using (PageData documentData = dc.GetDocument(rendition, ContentType.PDF))
            {
                return PageData.CreatePageDataOnStream(CreateTiffFromPDFStream(documentData.Stream, out dpi), ExtensionString.tif);
            }
        }

        /// <summary>
        /// Translates the OnBase Page Properties into the Datalogics Page Properties so that we can pass this down to Datalogics
        /// </summary>
        /// <param name="props">The props for rendering</param>
        /// <returns>the props, for Datalogics</returns>
        public static ImageRenderingProperties ConvertPagePropertiesForPDF(IGetPageProperties props)
        {
            ImageRenderingProperties imageProps = null;

            if (props != null)
            {
                imageProps = new ImageRenderingProperties
                {
                    ForceBlackAndWhite =  props.ImageProperties.RenderingStrategy == ImageRenderingStrategy.ForceBlackAndWhite,
                    DotsPerInch = props.ImageProperties.DotsPerInch,
                    ResizeHeight = props.ImageProperties.ResizeInformation == null ? 0 : props.ImageProperties.ResizeInformation.Height,
                    ResizeWidth = props.ImageProperties.ResizeInformation == null ? 0 : props.ImageProperties.ResizeInformation.Width
                };
            }

            return imageProps;
        }

        /// <summary>
        /// Creates a PDF document from a supplied image
        /// </summary>
        /// <param name="file">The image file is passed through as a stream</param>
        /// <param name="properties">Configuration for the PDF that is created, such as encryption or other various attributes</param>
        /// <returns>The PDF document as a stream that supplied back</returns>
        public static Stream CreatePDFFromImageStream(Stream file, PDFGeneratorProperties properties)
        {
            try
            {
                using (PDFLibrary.GetPDFLibrary())
                {
                    using (Document doc = new Document())
                    {
                        if (properties.Encrypt)
                        {
                            doc.Secure(PermissionFlags.All, properties.OwnerPassword, properties.UserPassword);
                        }

                        string tempFile = TempFileStorage.GetFullTempFileName(ExtensionString.tmp); // We need to write the file out to use the PDFL attaching of the image file (that uses the file name!)
                        try
                        {

                            using (FileStream tempDiskFile = File.Create(tempFile))
                            {
                                StreamUtils.CopyStreamToStream(file, tempDiskFile);
                            }

                            using (ImageCollection icol = new ImageCollection(tempFile, doc))
                            {
                                for (int Index = 0; Index < icol.Count; Index++)
                                {
                                    global::Datalogics.PDFL.Image img = icol.GetImage(Index);

                                    Page page = doc.CreatePage(Index - 1, img.BoundingBox);

                                    page.Content.AddElement(img);
                                    page.UpdateContent();
                                }

                                FileStream retVal = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.pdf), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096,FileOptions.DeleteOnClose);
                                doc.Save(SaveFlags.Abbreviated | SaveFlags.NoOptimize, retVal);
                                retVal.Seek(0, SeekOrigin.Begin);

                                return retVal;
                            }
                        }
                        finally
                        {
                            if (File.Exists(tempFile))
                            {
                                File.Delete(tempFile);
                            }
                        }
                    }
                }
            }
            catch (LibraryException ex)
            {
                ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Modifies a PDF document with a collection of stamps (think signatures and annotations). 
        /// Note: this does not apply markups to popouts or cut markups, as these are actually markups done as a collection of virtual pages, and are therefore not part of the rendition
        /// </summary>
        /// <param name="session">A valid session</param>
        /// <param name="rendition">The rendition to modify with the markup</param>
        /// <param name="stamps">The collection of images/signatures to stamp</param>
        /// <param name="bypassEditLicense">Whether or not to bypass the edit license requirement during this operation.</param>
        /// <returns>The PDF Document, with the stamps applied, as a stream</returns>
        public static PageData ApplyMarkupsToPDFRendition(Session session, Rendition rendition, List<MarkupImageFileAndInfo> stamps, bool bypassEditLicense = false)
        {
            List<MarkupRenderingInformation> markupList = new List<MarkupRenderingInformation>();
            string fullResultFileName = String.Empty;
            try
            {
                DocumentDataProvider dc = new DocumentDataProvider(session);

                using (PageData documentData = dc.GetDocument(rendition, ContentType.PDF))
                {
                    // Process and copy the markups into the array to pass to the render engine
                    foreach (var stampInfo in stamps)
                    {
                        MarkupRenderingInformation stamp = new MarkupRenderingInformation()
                        {
                            DPI = stampInfo.DPI,
                            FileID = stampInfo.FileID,
                            ImageHeight = stampInfo.ImageHeight,
                            ImageWidth = stampInfo.ImageWidth,
                            MarkupHeight = stampInfo.MarkupHeight,
                            MarkupLeft = stampInfo.MarkupLeft,
                            MarkupTop = stampInfo.MarkupTop,
                            MarkupWidth = stampInfo.MarkupWidth,
                            Page = stampInfo.Page,
                            Transparent = stampInfo.Transparent,
                            Stream = stampInfo.Stream
                        };
                        
                        markupList.Add(stamp);
                    }

                    // Carries out the actual markup step.
                	using (var pdfService = RenderEngine.PDFService())
                	{
                		fullResultFileName = pdfService.ApplyMarkupsToPDF(documentData.Stream, markupList, bypassEditLicense);	
                	}
                    
                    return PageData.CreatePageDataOnStream(new FileStream(fullResultFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose), ExtensionString.pdf);
                }
            }
            catch (LibraryException ex)
            {
                ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Takes a PDF document, and another set of renditions that are PDFS and adds them to the end of the current document in the order that is provided by the caller.
        /// </summary>
        /// <param name="session">A valid session</param>
        /// <param name="primaryRendition">The rendition to *append* all the pages in the other documents to</param>
        /// <param name="renditions">The *other* renditions that will have every page appended onto the end of the primary rendition</param>
        /// <returns></returns>
        public static PageData MergePDFDocuments(Session session, Rendition primaryRendition, RenditionList renditions)
        {
            try
            {
                using (PDFLibrary.GetPDFLibrary())
                {
                    DocumentDataProvider dp = new DocumentDataProvider(session);
                    using (PageData documentData = dp.GetDocument(primaryRendition, ContentType.PDF))
                    {
                        using (PDFDocument doc1 = new PDFDocument(documentData.Stream))
                        {
                            foreach (Rendition rend in renditions)
                            {
                                using (PageData things = dp.GetDocument(rend, ContentType.PDF))
                                {
                                    using (PDFDocument doc2 = new PDFDocument(things.Stream))
                                    {
                                        doc1.Append(doc2,true,false);
                                    }
                                }
                            }

                            FileStream fs = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.pdf), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
                            doc1.Save(fs, PDFDocument.PDFContentType.PDF);
                            fs.Seek(0, SeekOrigin.Begin);
                            return PageData.CreatePageDataOnStream(fs, Meldanix.Common.Core.ExtensionString.pdf);
                        }
                    }
                }
            }
            catch (LibraryException ex)
            {
                ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }
        
        /// <summary>
        /// Gets all the words in the PDF and puts them into an array of PDFPageText objects that can be used to do interesting things if you're so inclined
        /// </summary>
        /// <param name="inputFileName">The filename of the PDF that is being split</param>
        /// <returns></returns>
        public static List<Meldanix.Core.ParsingFrameworks.PDFPageText> GetWordsInPDF(string inputFileName)
        {
            var retVal = new List<Meldanix.Core.ParsingFrameworks.PDFPageText>();

            using (PDFLibrary.GetPDFLibrary())
            {
                using (Document doc = new Document(inputFileName))
                {
                    using (WordFinderConfig config = new WordFinderConfig())
                    {
                        config.NoStyleInfo = true; /* Don't want all the fonts information */
                        config.IgnoreLineGaps = true;

                        using (WordFinder wordFinder = new WordFinder(doc, WordFinderVersion.PDFOnly, config))
                        {
                            int totalPages = doc.NumPages;
                            for (int pageNum = 0; pageNum < totalPages; pageNum += 1)
                            {
                                Meldanix.Core.ParsingFrameworks.PDFPageText currPageText = new Meldanix.Core.ParsingFrameworks.PDFPageText();

                                WordList wordList = wordFinder.GetWordList(pageNum);
                                foreach (Word w in wordList)
                                {
                                    foreach (Quad q in w.Quads)
                                    {
                                        Rect r = q.ToRect();

                                        currPageText.AddWord(w.Text,
                                            Rectangle.FromLTRB(
                                                    (int)r.Left,
                                                    (int)r.Right,
                                                    (int)r.Top,
                                                    (int)r.Bottom));
                                    }
                                }

                                retVal.Add(currPageText);
                            }
                        }
                    }
                }
            }

            return retVal;
        }
        public class ProcessDocumentActions
        {
            private List<WatermarkAttributes> _watermarkAttributeList;

            private List<PageAssemblyAttributes> _pageAssemblyAttributeList;

            public ProcessDocumentActions()
            {
                this._watermarkAttributeList = new List<WatermarkAttributes>();
                this._pageAssemblyAttributeList = new List<PageAssemblyAttributes>();
            }

            public void Watermark(WatermarkAttributes item)
            {
                this._watermarkAttributeList.Add(item);
            }

            public void Assembly(PageAssemblyAttributes item)
            {
                this._pageAssemblyAttributeList.Add(item);
            }

            public bool Process(Stream stream, Stream output)
            {
                bool retVal = false;
                try
                {
                    using (var pdfService = RenderEngine.PDFService())
                    {
                        retVal = pdfService.ProcessPDF(stream, output,
                            this._pageAssemblyAttributeList,
                            this._watermarkAttributeList);
                    }
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, "Error running Datalogics PDF to process PDF.", LogLevel.Error);
                }
                return retVal;
            }
        }
    }
}
#endif
