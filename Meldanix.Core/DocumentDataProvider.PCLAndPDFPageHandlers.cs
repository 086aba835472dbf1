using DLLic = Datalogics;
using Schema = FenteLor;

namespace Meldanix.Core
{
  using Drawing;
  using Meldanix.Common.Core;
  using Meldanix.Data.Legacy;
  using Logging;
  using Schema;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Drawing.Imaging;
  using System.IO;
  using System.Reflection;
  using System.Text;
  using System.Web.UI;
  using System.Xml;
  using System.Xml.XPath;
  using System.Xml.Xsl;
  using static Meldanix.Workflow.Shared.FlagUtility;


  public sealed partial class DocumentDataProvider
  {


    private partial class PCLPageHandler : PageHandler
    {


      internal enum DllMinVersionSupported
      {
        eMajor = 18,
        eMinor = 1,
        eIncrement = 0,
        eBuild = 205,
        eSubBuild = 1,
      }

      internal partial class PCLTextSearchResults : ITextSearchResults
      {
        public ITextSearchItem GetPreviousHit()
        {
          if (_currentIndex - 1 < 0)
          {
            return null;
          }
          _currentIndex--;
          return ((IEnumerator<ITextSearchItem>)this).Current;
        }

        public IEnumerator<ITextSearchItem> GetEnumerator()
        {
          return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
          throw new Exception("The method or operation is not implemented.");
        }

        #region IEnumerator<ITextSearchHit> Members

        ITextSearchItem IEnumerator<ITextSearchItem>.Current
        {
          get
          {
            return _hits[_currentIndex];
          }
        }
        #endregion

        public void Dispose()
        {
          Dispose(true);
          GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
        #region IEnumerator Members

        bool IEnumerator.MoveNext()
        {
          if (_currentIndex + 1 < _hits.Count)
          {
            _currentIndex++;
            return true;
          }
          return false;
        }

        void IEnumerator.Reset()
        {
          _currentIndex = -1;
        }

        object IEnumerator.Current
        {
          get { throw new Exception("The method or operation is not implemented."); }
        }

        public Int64? ReportDocumentID { get { return null; } }
        #endregion

      }
      [Flags]
      enum SearchParameters
      {
        UseWildcards = 4,
        CaseSensitive = 32,
        NumberSearch = 64,
        Dollar = 128,
        FormNumber = 1024,
      }


      [Flags]
      enum PCLParsingFlags : long
      {
        BATCHNUMZEROS = 1,
        ENABLECACHE4ADHOC = 2,
        HASIMAGEOVERLAY = 4,
      }
    }

    private class PDFPageHandler : ImagePageHandlerBase
    {
      private bool _disposeStream = true;
      bool _pdfLoaded;
      Stream _pdfStream;
      IDisposable _pdfLibInstance;
      Meldanix.PDF.PDFDocument _pdfDoc;
      public PDFPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
        : base(sessionContext, renditionContext, ContentType.PDF, ContentType.TiffImage, ContentType.FaxImage, ContentType.BmpImage, ContentType.JpegImage, ContentType.PngImage)
      {
      }

      //DevNote: This is used to avoid a case where we could lose the PDFLibrary instance
      private void loadPDF(System.IO.Stream stream)
      {
        _pdfLibInstance = Meldanix.PDF.PDFLibrary.GetPDFLibrary();
        if (_pdfLibInstance == null)
        {
          throw new Exception("PDF library unavailable.");
        }
        _pdfStream = stream;
        _pdfDoc = new Meldanix.PDF.PDFDocument(stream);
        _pdfLoaded = true;
      }

      /// <summary>
      /// Custom code for PDF only allowing tiff or pdf. default is used for other types
      /// </summary>
      public override ContentType DefaultRenderFormat
      {
        get
        {
          ContentType toReturn;

          FileType fileTypeObject = _renditionContext.Rendition.FileType;

          //we need to account for raw pdf fax
          if (fileTypeObject.FileTypeID == FileTypes.RawPdfFax || fileTypeObject.DisplayType == DisplayType.FaxInformixBlob || fileTypeObject.DisplayType == DisplayType.RawPdfFax)
            toReturn = ContentType.TiffImage;
          else
            toReturn = base.DefaultRenderFormat;

          return toReturn;
        }
      }

      public override PageHandlerResults GetPage(IGetPageProperties properties)
      {
        PageHandlerResults toReturn = null;
        ContentType requestedContentType = properties.GeneralProperties.ContentType;
        IImage img = null;
        PageData pageData = null;

        if (requestedContentType == ContentType.PDF || requestedContentType == ContentType.TiffImage ||
              requestedContentType == ContentType.FaxImage || requestedContentType == ContentType.BmpImage || requestedContentType == ContentType.JpegImage ||
                  requestedContentType == ContentType.PngImage || requestedContentType == ContentType.PDFA)
        {
          long pageNumber = _renditionContext.DetermineDocumentPageAndPhysicalPageNumber(properties, _sessionContext, out IDocumentPageContext docPage);

          if (docPage == null)
            return new PageHandlerResults();
          else
          {
            string mimeType = string.Empty;
            string requestedFileExtension = string.Empty;
            try
            {

              if (!_pdfLoaded)
              {
                //DevNote: We are using this stream for the PDF Lib. For some reason, if we dipose the object before the PDF library
                //         is done, it can cause an unhandled exception. That is why we dispose of this on exit based on _disposeStream.
                loadPDF(docPage.GetStreamForDocumentPage(_sessionContext, out bool _));
              }

              if (pageNumber >= _pdfDoc.PageCount)
                return new PageHandlerResults();

              using (Meldanix.PDF.PDFPage page = _pdfDoc.GetPage((int)pageNumber))
              {
                if (requestedContentType == Core.ContentType.PDF || requestedContentType == ContentType.PDFA)
                {
                  using (Meldanix.PDF.PDFDocument extractedSinglePagePDF = new Meldanix.PDF.PDFDocument())
                  {
                    renderNotesOnPdfPage(docPage, page, properties);

                    extractedSinglePagePDF.Append(page, false);

                    //save page to memory stream
                    FileStream pageStream = new FileStream(Common.TempFileStorage.GetFullTempFileName(ExtensionString.pdf), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 0x1000, FileOptions.DeleteOnClose);
                    extractedSinglePagePDF.Save(pageStream, requestedContentType == Core.ContentType.PDF ? Meldanix.PDF.PDFDocument.PDFContentType.ePDF : Meldanix.PDF.PDFDocument.PDFContentType.ePDFA);

                    mimeType = "application/pdf";
                    requestedFileExtension = ExtensionString.pdf;
                    pageData = PageData.CreatePageDataOnStream(pageStream, requestedFileExtension);
                  }
                }
                else
                {
                  // This code has been moved to after the check for a PDF, since converting to an image block may alter the
                  // page size, and force a full render of the page which can be very expensive.
                  Meldanix.PDF.ImageRenderingProperties renderingPageProperties = Core.PDF.Datalogics.PDFUtility.ConvertPagePropertiesForPDF(properties);

                  img = page.GetImage(renderingPageProperties);

                  if (img == null)
                    throw new Exception(string.Format("Failed to convert PDF page {0} to image.", pageNumber));

                  img = performImageManipulations(img, docPage, properties);
                  pageData = createOutput(properties, img, out mimeType, out requestedFileExtension);
                }
              }


              //DevNote: We can not close PDFDoc, as it will Dispose the stream.
            }
            catch (DLLic.PDFL.LibraryException libEx)
            {
              //DevNote: There is a know issue with releasing the PDF library. If the page or document goes out of scope
              //         it can cause an exception if outside of a "begin" "end" block. It has been reported to Datalogics.
              //         For now, we are catching and ignoring it if that is the warning.
              if (libEx.ErrorCode == 1073938471)
              {
                //DevNote: This should not pose any leak problems, as the library releases the unmanaged memory.
                pageData = PageData.CreatePageDataOnStream(_pdfStream, ExtensionString.pdf);
                _disposeStream = false;
                return new PageHandlerResults(pageData);
              }
              else
                throw;
            }
            catch (Exception ex)
            {
              Meldanix.Logging.ErrorViewerWriter.Write(ex);
              throw;
            }
            finally
            {
              disposeImageIfRequired(img, properties);
            }

            toReturn = createResults(docPage, properties, img, pageData, mimeType);
          }
        }
        else
        {
          using (PageHandler handler = new DefaultPageHandler(_sessionContext, _renditionContext))
          {
            if (properties.GeneralProperties.PageNumber.HasValue && properties.GeneralProperties.PageNumber.Value > 0)
              throw new IndexOutOfRangeException("Document ID " + _renditionContext.Rendition.DocumentID.ToString() + " can only be returned in it's native format. Page #" + properties.GeneralProperties.PageNumber.Value.ToString() + " is out of range");

            properties.GeneralProperties.PageNumber = 0;
            toReturn = handler.GetPage(properties);
          }
        }

        if (toReturn == null)
          toReturn = new PageHandlerResults();

        return toReturn;
      }

      /// <summary>
      /// Renders the notes on the pdf page
      /// </summary>
      private Meldanix.PDF.PDFPage renderNotesOnPdfPage(IDocumentPageContext docPageContext, Meldanix.PDF.PDFPage page, IGetPageProperties properties)
      {
        long pageNumber = properties.GeneralProperties.PageNumber ?? 0;
        NoteList notes = getNotesToRender(properties, pageNumber);

        if (notes.Count > 0)
        {
          Int32 dpi = Meldanix.PDF.DatalogicsPDF.DEFAULT_DPI;
          if (docPageContext.HorizontalDPI > 0 && docPageContext.VerticalDPI > 0 && docPageContext.HorizontalDPI == docPageContext.VerticalDPI)
          {
            dpi = (int)docPageContext.HorizontalDPI;
          }
          else if (docPageContext.HorizontalDPI != docPageContext.VerticalDPI)
          {
            TraceLogWriter.Write(String.Format("Invalid DPI configuration for PDF. Verical DPI:{0} Horizontal DPI:{1}, using default DPI of 200", docPageContext.VerticalDPI, docPageContext.HorizontalDPI));
          }

          TransformProperties transformProperties = new TransformProperties(pageNumber, 0, 0, properties.OverlayProperties.OverlayType, properties.TextProperties.FontID ?? 1);
          GetTransform(transformProperties);
          return NoteDrawer.RenderNotes(page, notes, transformProperties, properties.GeneralProperties.RenderNoteAnnotations, properties.GeneralProperties.RenderNoteText, dpi);
        }
        else
        {
          return page;
        }
      }

      public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
      {
        if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Rendering))
        {
          long pageCount = 1;
          Meldanix.PDF.PDFDocument.PDFPermissionsFlags pdfPermissions = Meldanix.PDF.PDFDocument.PDFPermissionsFlags.eUnrestricted;
          if (_renditionContext.Rendition.Pages != null && _renditionContext.Rendition.Pages.Count > 0)
          {
            long pageNumber = queryParameters != null ? queryParameters.PageNumber : 0;
            DocumentPage firstPage = _renditionContext.Rendition.Pages[0];

            //NOTE: Tiff and fax handling here because we are parsing them as PDFs; this is where we
            //      fill in additional data on the tiff file types to have the image handler parse out
            //      the pages appropriately.
            if (firstPage.DisplayTypeID == DisplayType.FaxInformixBlob || firstPage.DisplayTypeID == DisplayType.RawPdfFax)
            {
              //Get the doc page and check to see if the dpi info matches.
              GetPageProperties getPageProperties = new GetPageProperties();
              getPageProperties.GeneralProperties.PageNumber = (long)pageNumber;
              IDocumentPageContext documentPageContext;
              long localPageNumber = _renditionContext.DetermineDocumentPageAndPhysicalPageNumber(getPageProperties, _sessionContext, out documentPageContext);

              // Ideally, we should be using numbers pulled straight from the XML content (the source of truth here), but it's nice to have all the work that goes into _renditionContext, so we'll use that instead as well.
              pageCount = _renditionContext.Rendition.Document.LoadMinimalRevisionInformation ? DocumentPage.GetPageCountForRendition(_sessionContext.Session, _renditionContext.Rendition) : _renditionContext.Rendition.Pages.Count;

              //DevNote: we only need to do this in the images page handler, because it is possible to have
              //         a fax blob that has a high DPI, but a low DPI similar meta files - this would
              //         cause the viewer to not be able to support arbitraty zoom, which it won through
              //         on the large images.
              if (documentPageContext.HorizontalDPI <= 0
                  || documentPageContext.VerticalDPI <= 0
                  || documentPageContext.Width <= 0
                  || documentPageContext.Height <= 0)
              {
                try
                {
                  updateDocumentPageInformationIfNecessary(_sessionContext, _renditionContext, documentPageContext, null, true, 1, localPageNumber);
                }
                catch (Exception ex)
                {
                  Meldanix.Logging.ErrorViewerWriter.Write(ex);
                }
              }

              fillImageRenderingProperties(properties, queryParameters, documentPageContext);
            }
            else if (firstPage.FileTypeID == (long)FileTypes.CreateSpreadsheetFile || firstPage.FileTypeID == (long)FileTypes.ExcelFile || firstPage.DisplayTypeID == DisplayType.PDF || firstPage.DisplayTypeID == DisplayType.MSExcel || firstPage.DisplayTypeID == DisplayType.StatementOutputFile)
            {
              if (firstPage.PageCountCalculated)
              {
                pageCount = firstPage.PageCount;
              }

              if (mustOpenFile(firstPage, queryParameters))
              {
                try
                {
                  properties.RenderingInfo.HasValidFileContents = false;
                  bool wasPdfDocLoadedByDLL = true;

                  // Attempt to validate contents as PDF
                  properties.RenderingInfo.HasValidFileContents = validatePDFAndAttemptToGetPageCount(firstPage, out pageCount, out pdfPermissions, out wasPdfDocLoadedByDLL);

                  if (properties.RenderingInfo.HasValidFileContents)
                  {
                    //if we opened the file we need to update the doc page information, so when it is rendered we don't need to open the pdf file again
                    updateDocumentPageInformationIfNecessary(_sessionContext, _renditionContext, new DocumentPageContext(firstPage), null, false, pageCount, 0);
                  }

                  properties.RenderingInfo.DocumentLoadedByLibrary = wasPdfDocLoadedByDLL;
                }
                catch (Exception ex)
                {
                  Meldanix.Logging.ErrorViewerWriter.Write(ex);
                  properties.RenderingInfo.DocumentLoadedByLibrary = false;
                }
              }
            }

            if (properties.RenderingInfo.AllowNativeFormat)
            {
              if (firstPage.DisplayTypeID == DisplayType.FaxInformixBlob || firstPage.DisplayTypeID == DisplayType.RawPdfFax)
              {
                if (firstPage.Document.DocumentType.DoIApplyImageMasks(_sessionContext.Session))
                {
                  properties.RenderingInfo.AllowNativeFormat = false;
                }
              }
            }
          }
          properties.RenderingInfo.PDFPermissions = pdfPermissions;
          properties.RenderingInfo.PageCount = pageCount;
        }
      }

      /// <summary>
      /// Indicates if the PDF file must be opened to get information (page count, permissions, etc...)
      /// </summary>
      private bool mustOpenFile(DocumentPage docPage, DocumentProperties.QueryParameters queryParameters)
      {
        // Determines if we must open document, because we need to extract information
        if (queryParameters != null)
        {
          if (queryParameters.ValidateFileContents
              || queryParameters.RequestPDFPermissions
              || (queryParameters.GetPageCountForOLE && !docPage.PageCountCalculated))
          {
            return true;
          }
        }
        return false;
      }

      /// <summary>
      /// Attempts to validate and retrieve page count of a PDF file by loading it into the PDF Library
      /// </summary>
      private bool validatePDFAndAttemptToGetPageCount(DocumentPage docPage, out long pageCount, out Meldanix.PDF.PDFDocument.PDFPermissionsFlags permissions, out bool documentLoadedByLibrary)
      {
        pageCount = 1;       //DevNote: if we can not load the PDF do not wait for a query.
        documentLoadedByLibrary = true;
        permissions = Meldanix.PDF.PDFDocument.PDFPermissionsFlags.eUnrestricted;
        try
        {
          using (Meldanix.PDF.PDFLibrary.GetPDFLibrary())
          {
            IDocumentPageContext pageContext = new DocumentPageContext(docPage);
            using (Stream stream = pageContext.GetStreamForDocumentPage(_sessionContext, out bool _))
            {
              using (Meldanix.PDF.PDFDocument pdfDoc = new Meldanix.PDF.PDFDocument(stream))
              {
                pageCount = pdfDoc.PageCount;
                permissions = pdfDoc.Permissions;
              }
            }
          }
        }
        catch (DLLic.PDFL.LibraryException libEx)
        {
          documentLoadedByLibrary = false;
          if (libEx.ErrorCode == 1073938473 || libEx.ErrorCode == 1073938471 || libEx.ErrorCode == 1073938558)
          {
            return true;
          }
          else
          {
            Meldanix.Logging.ErrorViewerWriter.WriteMessage(Meldanix.PDF.PDFLibraryExceptionParser.GetFormattedExceptionInformation(libEx));
            return false;
          }
        }
        catch (System.Exception ex)
        {
          //NOTE: If this is not an actual PDF, we must handle this as such and report that native rendering is
          //      not supported. The message is still logged here, but we will not impede the processing of the
          //      rendition.
          Meldanix.Logging.ErrorViewerWriter.WriteMessage("PDF was requested.  However, the document is not a PDF.\n{0}", ex.Message);
          return false;
        }
        return true;
      }

      public override void GetTransform(TransformProperties properties)
      {
        //NOTE: This is a blank shell that allows us to modify the http processing stream only if there is a special case for PDF,
        //      otherwise not much in this class ever changes.
        base.GetTransform(properties);
      }

      protected override bool RespectImageDPI { get { return false; } }

      protected override void getPageInfoFromFile(IDocumentPageContext docPage, long physicalPage, out long horizontalDPI,
          out long verticalDPI, out int width, out int height, out ImageFileType ift)
      {
        horizontalDPI = 0;
        verticalDPI = 0;
        width = 0;
        height = 0;
        // both PDF and CGM should behave identically here, both being 'PDF' file types
        ift = ImageFileType.PDF;
        double scale = 72;
        try
        {
          using (Stream stream = docPage.GetStreamForDocumentPage(_sessionContext, out bool streamIsCRTaccessible))
          using (Meldanix.PDF.PDFLibrary.GetPDFLibrary())
          using (Meldanix.PDF.PDFDocument pdfDoc = new Meldanix.PDF.PDFDocument(stream))
          {
            if (physicalPage < pdfDoc.PageCount)
              using (Meldanix.PDF.PDFPage page = pdfDoc.GetPage((Int32)physicalPage))
              using (DLLic.PDFL.Page pcpage = page.DatalogicsPage)
              using (DLLic.PDFL.Rect rect = pcpage.CropBox)
              {
                verticalDPI = Meldanix.PDF.DatalogicsPDF.DEFAULT_DPI;
                horizontalDPI = Meldanix.PDF.DatalogicsPDF.DEFAULT_DPI;

                double h = rect.Height;
                double w = rect.Width;

                //calculate the actual size of the pdf.
                height = (int)(h * Meldanix.PDF.DatalogicsPDF.DEFAULT_DPI / scale);
                width = (int)(w * Meldanix.PDF.DatalogicsPDF.DEFAULT_DPI / scale);
              }
          }
        }
        catch (DLLic.PDFL.LibraryException libEx)
        {
          Meldanix.Logging.ErrorViewerWriter.WriteMessage(Meldanix.PDF.PDFLibraryExceptionParser.GetFormattedExceptionInformation(libEx));
        }
        catch (Exception ex)
        {
          Meldanix.Logging.ErrorViewerWriter.Write(ex);
        }
      }

      //DevNote: There is no scenario that requires setting the native file extension, therefore we can override to just perform get and return.
      protected override void updateDocumentPageInformationIfNecessary(
          ISessionContext session, IRenditionContext rendition, IDocumentPageContext docPage, Stream optionalDocumentStream, bool isStreamCRTAccessible,
          long pageCount, long physicalPage)
      {
        if (docPage.IsCoreDocumentPage)
        {
          List<String> updateColumns = new List<string>();

          ImageFileType ift = Meldanix.Drawing.ImageFileType.PDF;
          if (docPage.DisplayTypeID == Meldanix.DisplayType.FaxInformixBlob || docPage.DisplayTypeID == Meldanix.DisplayType.RawPdfFax)
          {
            Int64 hdpi = 0;
            Int64 vdpi = 0;
            Int32 width = 0;
            Int32 height = 0;

            getPageInfoFromFile(docPage, physicalPage, out hdpi, out vdpi, out width, out height, out ift);

            if (hdpi > 0 && docPage.HorizontalDPI != hdpi)
            {
              docPage.HorizontalDPI = hdpi;
              updateColumns.Add(itemdatapage.Columns.XDPI);
            }

            if (vdpi > 0 && docPage.VerticalDPI != vdpi)
            {
              docPage.VerticalDPI = vdpi;
              updateColumns.Add(itemdatapage.Columns.YDPI);
            }

            if (width > 0 && docPage.Width != width)
            {
              docPage.Width = width;
              updateColumns.Add(itemdatapage.Columns.IMAGEWIDTH);
            }

            if (height > 0 && docPage.Height != height)
            {
              docPage.Height = height;
              updateColumns.Add(itemdatapage.Columns.IMAGEHEIGHT);
            }
          }
          else if (docPage.FileTypeID == (Int64)FileTypes.CreateSpreadsheetFile ||
                   docPage.FileTypeID == (Int64)FileTypes.ExcelFile ||
                   docPage.DisplayTypeID == Meldanix.DisplayType.PDF ||
                   docPage.DisplayTypeID == Meldanix.DisplayType.MSExcel ||
                   docPage.DisplayTypeID == Meldanix.DisplayType.StatementOutputFile)
          {
            if (pageCount > 0 && docPage.PageCount != pageCount)
            {
              docPage.PageCount = pageCount;
              docPage.PageCountCalculated = true;
              updateColumns.Add(itemdatapage.Columns.NUMBERPAGES);
              updateColumns.Add(itemdatapage.Columns.IMAGETYPE);
            }
          }

          if (updateColumns.Count > 0)
          {
            docPage.SaveDocumentPage(session, updateColumns.ToArray());
          }
        }
      }

      #region IDisposable Members

      protected override void Dispose(Boolean isDisposing)
      {
        if (_pdfDoc != null)
          _pdfDoc.Dispose();

        if (_pdfLibInstance != null)
          _pdfLibInstance.Dispose();

        if (_disposeStream && _pdfStream != null)
          _pdfStream.Dispose();
      }
      #endregion

    }


    private class VNADICOMPageHandler : PageHandler
    {


      public VNADICOMPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
        : base(sessionContext, renditionContext, ContentType.VNADICOMUrl)
      {
      }

      public override PageHandlerResults GetPage(IGetPageProperties properties)
      {
        DocumentPage docPage = _renditionContext.Rendition.Pages[0];
        String url = string.Empty;
        Boolean isViewable = true;
        try
        {
          url = DICOM.VNAStudy.GetVendorNeutralArchiveUrl(_sessionContext.Session, docPage.DocumentID);
        }
        catch (VNADICOMException vnaEx)
        {
          if (vnaEx is VNADICOMViewTemplateIsNotViewableException)
          {
            isViewable = false;
          }
        }

        Stream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(url));
        PageData pageData = new PageData(stream, ExtensionString.txt);
        pageData.GeneralProperties.URL = url;
        pageData.GeneralProperties.IsViewable = isViewable;
        return new PageHandlerResults(pageData);
      }

      public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
      {
        if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Document))
          properties.GeneralInfo.NativeContentType = "text";

        if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Display))
          properties.DisplayInfo.TextSearch = false;

        if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Rendering))
        {
          properties.RenderingInfo.AllowNativeFormat = false;
          properties.RenderingInfo.PageCount = 1;
        }
      }
    }

    private partial class XMLPageHandler : PageHandler
    {

      private const String DEFAULT_STYLESHEET = "Meldanix.Core.PageHandler.XmlStylesheet.TransformXml.xsl";

      public XMLPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
        : base(sessionContext, renditionContext, ContentType.TextXml, ContentType.PlainText, ContentType.TextHtml, ContentType.TiffImage, ContentType.PDF)
      {

      }
      public override PageHandlerResults GetPage(IGetPageProperties properties)
      {
        //assumption - there is only 1 page
        // DevNote: This DocPage is an artifact of the legacy SDK, Hydra page handlers use renditionContext.Rendition
        DocumentPage docPage = _renditionContext.Rendition.Pages[0];
        var toReturn = true;

        Stream stream = null;
        try
        {
          stream = getStreamForDocumentPage(docPage);
          updateXmlDocumentTextEncoding(ref stream);/* update the document before anything else is done with it to make sure what we are doing is as accurate as possible */

          Int64 styleSheetId = properties.HtmlProperties.UserSelectedStyleSheetId;

          XmlStyleSheet xmlStyleSheet = null;

          #region  Handle Transformation Cases

          if (styleSheetId == 0)
          {
            xmlStyleSheet = getStyleSheet(_renditionContext.Rendition.Document.DocumentType, false, 0, properties.HtmlProperties.TemplateName);
          }
          else if (styleSheetId == 1)
          {
            xmlStyleSheet = null;
          }
          else
          {
            xmlStyleSheet = getStyleSheet(_renditionContext.Rendition.Document.DocumentType, true, styleSheetId, String.Empty);
          }

          #endregion


          // We are rendering a transformation
          if (xmlStyleSheet != null)
          {
            using (Stream htmlStream = getTransformPage(stream, xmlStyleSheet, properties.GeneralProperties.ForPrinting))
            {
              PageHandlerResults results;
              processHTMLStream(htmlStream, properties, out results);
              return results;
            }
          }

          if (properties.GeneralProperties.ContentType == ContentType.PDF || properties.GeneralProperties.ContentType == ContentType.TiffImage)
          {
            #region Handle Special Cases

            //Check to see if it has a file location
            string location;
            if (!extractXSLLocation(stream, out location))
              location = DEFAULT_STYLESHEET;

            // Pull from cache
            XslCompiledTransform transform;
            if (!TransformCache.TryGetTransform(_sessionContext.Session.DataSourceName, location, out transform))
            {
              lock (tLock)
              {
                // We locked - ensure that a thread before us didn't already store the transform in the cache
                if (!TransformCache.TryGetTransform(_sessionContext.Session.DataSourceName, location, out transform))
                {
                  // Pull a stylesheet that is either default or defined by the document
                  using (Stream xslStream = getXSLStream(location))
                  {
                    XmlReaderSettings xrSettings = new XmlReaderSettings();
                    xrSettings.DtdProcessing = DtdProcessing.Ignore;    // Do not process Document Type Definitions

                    // Compile the stylesheet
                    using (XmlReader xmlReader = XmlReader.Create(xslStream, xrSettings))
                    {

                      XsltSettings xsltSettings = new XsltSettings(true, false);
                      transform = new XslCompiledTransform();

                      //NOTE: It doesn't matter if this is in a lock, because the CRT should prevent the buffer overflow.
                      CoreUtility.SecureLoadXsl(transform, xmlReader, xsltSettings);

                      // Cache the transformation
                      TransformCache.AddTransform(_sessionContext.Session.DataSourceName, location, transform);
                    }
                  }
                }
              }
            }

            // Perform a transformation (works around XML file issues with XSLs in other HTTP handlers)
            using (Stream htmlStream = getTransformPage(stream, transform))
            {
              PageHandlerResults results;
              processHTMLStream(htmlStream, properties, out results);
              return results;
            }

            #endregion
          }

          //if there is no style sheet, and no file location, return the xml
          {
            // No Transform okay so found an issue when using misal ADF configured with an xml doc - we only want to do this processing if our result should not be an xml doc - so the checks need to be done upfront.
            properties.GeneralProperties.ContentType = ContentType.TextXml;

            PageHandlerResults results;
            var extension = Common.FilePathUtils.GetExtension(docPage.RelativePath);
            if (string.IsNullOrEmpty(extension))
              extension = ExtensionString.xml;

            results = new PageHandlerResults(new PageData(stream, extension) { GeneralProperties = { ContentType = docPage.FileTypeXExtensionMimeType.MimeType } });
            toReturn = false;
            return results;
          }
        }
        finally
        {
          if (toReturn && stream != null)
            stream.Dispose();
        }
      }

      void processHTMLStream(Stream htmlStream, IGetPageProperties properties, out PageHandlerResults handlerResults)
      {
        // Since we are doing transformation and adding form elements, we need to make sure that all of the anotations will
        // work with the assigned tree id number.
        if (properties.GeneralProperties.ContentType != ContentType.TiffImage && properties.GeneralProperties.ContentType != ContentType.PDF)
        {
          //PDF and images are supported because we are renderizing a fax from the XML doc
          //the user wants a stylesheet applied.  Render it as text html
          properties.GeneralProperties.ContentType = ContentType.TextHtml;
        }

        properties.HtmlProperties.Stream = htmlStream;

        using (PageHandler handler = new HTMLFormPageHandler(_sessionContext, _renditionContext))
        {
          handlerResults = handler.GetPage(properties);

          // If we do have results, set position to 0
          if (!handlerResults.IsEmpty)
            handlerResults.PageData.Stream.Position = 0;
        }
      }


      /// <summary>
      /// This method returns the appropriate stream containing the contents of the XSL. It handles two conditions.
      ///   1)  When the xslLocation is set to its default, it pulls from the assembly resources.
      ///   2)  When the location is defined and it's a special case, it does fun things to the file
      ///       before returning the stream. Otherwise, it returns the stream from a stream object
      ///       of the xml file
      /// </summary>
      private Stream getXSLStream(String xslLocation)
      {
        Stream toReturn = null;

        //  2)  Defined location
        if (!xslLocation.Equals(DEFAULT_STYLESHEET))
        {
          if (xslLocation.StartsWith("file:", StringComparison.InvariantCultureIgnoreCase))
            xslLocation = xslLocation.Substring(5);

          // Pull from file
          using (Stream xslFileStream = new FileStream(xslLocation, FileMode.Open))
          {
            xslFileStream.Position = 0;
            XmlDocument document = new XmlDocument();
            Meldanix.SecureXmlDocument.SecureLoad(document, xslFileStream);

            //DevNote: any scripts that existed in the stylesheet
            //         need to be added to the document BEFORE the
            //         viewer is created on the web page.  In order for
            //         the stylesheet to be parsed, any tags containing
            //         character data must be encapsulated by xsl:text tags
            XmlNodeList xnl = document.GetElementsByTagName("script");
            foreach (XmlNode node in xnl)
            {
              node.InnerText = "<xsl:text disable-output-escaping=\"yes\">" + node.InnerText + "</xsl:text>";
            }
            toReturn = new FileStream(Common.TempFileStorage.GetFullTempFileName(ExtensionString.xsl), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 0x1000, FileOptions.DeleteOnClose);
            document.Save(toReturn);
          }
        }
        // 1) Default case
        else
        {
          Assembly evaluatingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
          // Pull from assembly resources
          using (Stream stream = evaluatingAssembly.GetManifestResourceStream(DEFAULT_STYLESHEET))
          {
            stream.Position = 0;
            toReturn = new FileStream(Common.TempFileStorage.GetFullTempFileName(ExtensionString.xsl), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 0x1000, FileOptions.DeleteOnClose);
            Meldanix.StreamUtils.CopyStreamToStream(stream, toReturn);
          }
        }

        toReturn.Position = 0;
        return toReturn;
      }

      // NOTE: This code is a fix for the PDF write-out that requires a handle to the location
      //       of the XSL file. This code will work even if there is whitespace in between the xsl:processing-instruction.
      private Boolean extractXSLLocation(Stream xmlStream, out String location)
      {
        location = String.Empty;
        long streamPosition = xmlStream.Position;        //handle the stream position being at whatever it may be already
        xmlStream.Position = 0;

        //SEC-S: This is using non-DTD processing only.
        XmlReader xmlReader = XmlReader.Create(xmlStream);
        XPathDocument xPathDocument = new XPathDocument(xmlReader);
        XPathNavigator navigator = xPathDocument.CreateNavigator();
        xmlStream.Position = streamPosition;
        location = navigator.Evaluate("translate(translate(substring-after(translate(processing-instruction('xml-stylesheet'),'HREF','href'),'href='),\"'\",''),'\"','')") as String;
        return !String.IsNullOrEmpty(location);
      }




      /// <summary>
      /// This method is used to produce the XSLT that will be used to generate HTML when
      /// a special StyleSheet is defined on the filetypes being used.  Using this function
      /// assumes you are wanting to provide a cached XSL transformation.  The optimal usage
      /// is to invoke the processing XSL first, then invoke this method, because then
      /// the file type links will already exist.
      /// </summary>
      private Stream getTransformPage(Stream xmlStream, XslCompiledTransform xslCompiledTransform)
      {
        updateXmlDocumentTextEncoding(ref xmlStream);

        xmlStream.Position = 0;
        XmlDocument xmlDocument = new XmlDocument();
        Meldanix.SecureXmlDocument.SecureLoad(xmlDocument, xmlStream);

        if (doIDecodeBase64())
        {
          decodeBase64Tags(xmlDocument);
        }

        if (xslCompiledTransform != null)
        {
          XsltArgumentList xsltArgumentList = new XsltArgumentList();

          if (_renditionContext.Rendition.FileType.DisplayType == DisplayType.DICOM)
          { // Need to pass in additional settings for an DICOM rendition
            SystemSettings centricityWadoUrl = ((DataObjectListBase<SystemSettings>)SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName)).Find(195L);
            xsltArgumentList.AddParam("WadoURL", String.Empty, centricityWadoUrl.Value + "?requestType=");
            SystemSettings centricityWebUrl = ((DataObjectListBase<SystemSettings>)SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName)).Find(196L);
            xsltArgumentList.AddParam("CentricityWebURL", String.Empty, centricityWebUrl.Value);
            SystemSettings dicomMaxImageCount = ((DataObjectListBase<SystemSettings>)SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName)).Find(197L);
            xsltArgumentList.AddParam("MaxImageCount", String.Empty, dicomMaxImageCount.Value);
          }

          MemoryStream outputStream = new MemoryStream((Int32)xmlStream.Length);
          HtmlTextWriter htmlTextWriter = new HtmlTextWriter(new StreamWriter(
              outputStream, _renditionContext.Rendition.TextEncoding));

          //NOTE: There is a change in .NET 4.0 to where we cannot just read from the xmlDocument.
          XmlNodeReader reader = new XmlNodeReader(xmlDocument);
          xslCompiledTransform.Transform(reader, xsltArgumentList, htmlTextWriter);
          htmlTextWriter.Flush();

          outputStream.Seek(0, SeekOrigin.Begin);
          return outputStream;
        }
        return null;
      }

      private Stream getTransformPage(Stream xmlStream, XmlStyleSheet styleSheet, Boolean forPrint)
      {
        XslCompiledTransform xslt = null;
        if (forPrint)
          xslt = styleSheet.CompiledPrintTransform;
        else
          xslt = styleSheet.CompiledViewTransform;

        return getTransformPage(xmlStream, xslt);
      }
    }
  }
}
