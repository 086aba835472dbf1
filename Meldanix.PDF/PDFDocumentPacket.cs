/*
 * Builds one output PDF from an input PDF stream by running fixed steps over a single PDFDocument:
 * optional bookmarks, a save into a new temporary file stream, then an optional table of contents,
 * per-page header and footer text, and a watermark. Each later step that runs saves the document
 * into that same stream again. The TOC step rewrites DocIndexPageCounts, which the header and
 * footer step reads to number pages within each sub-document, so the order of the steps matters.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Datalogics.PDFL;
using Meldanix.Common.Core;
using Meldanix.Common;


namespace Meldanix.PDF
{
  public class PDFPacketProperties
  {
    public bool AddBookmarks { get; set; }
    public Dictionary<int, string> Bookmarks { get; set; }
    /// <summary>
    /// Keys are zero-based page indexes where each sub-document starts, and values are that
    /// sub-document's page count. Header and footer numbering needs an entry at index 0 and at
    /// every boundary, or the dictionary lookup throws.
    /// </summary>
    public Dictionary<int, int> DocIndexPageCounts { get; set; }
    public bool IncludeTableOfContents { get; set; }
    /// <summary>
    /// Applies only when TOCStartPage already has a value, which is then replaced by the document's
    /// page count.
    /// </summary>
    public bool UseLastPageAsTOCStartPage { get; set; }
    public long? TOCStartPage { get; set; }
    public double TOCWidth { get; set; }
    public double TOCHeight { get; set; }
    public List<PDFText> HeaderAndFooterText { get; set; }
    public WatermarkAttributes WatermarkProperties { get; set; }

    public PDFPacketProperties() : base()
    {
      this.AddBookmarks = false;
      this.HeaderAndFooterText = null;
      this.WatermarkProperties = null;
      this.UseLastPageAsTOCStartPage = false;
      this.TOCStartPage = null;
    }
  }

  public class PDFText
  {
    public string Text { get; set; }
    public TextLocation Location { get; set; }
    public PDFText(string Text, TextLocation Location)
    {
      this.Text = Text;
      this.Location = Location;
    }
  }

  public class PDFDocumentPacket
  {
    public Stream generatePDFPacket(Stream stream, PDFPacketProperties props)
    {
      PDFDocument doc = new PDFDocument(stream);

      if (props.AddBookmarks && props.Bookmarks != null)
      {
        foreach (KeyValuePair<int, string> kvp in props.Bookmarks)
        {
          addBookmark(doc, kvp.Value, kvp.Key);
        }
      }

      // DeleteOnClose ties the temp file to the returned stream, so the caller owns it and
      // disposing it deletes the file.
      Stream outStream = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.pdf),
                                        FileMode.Create, FileAccess.ReadWrite, FileShare.Read,
                                        4096, FileOptions.DeleteOnClose);

      doc.Save(outStream, PDFDocument.PDFContentType.PDF);
      // The TOC runs first because it shifts DocIndexPageCounts past the inserted TOC pages. The
      // watermark runs last so that its page range also covers those pages.
      this.generateTableOfContents(doc, outStream, props);
      this.processHeadersAndFooters(doc, outStream, props);
      this.processWatermarks(doc, outStream, props.WatermarkProperties);

      return outStream;
    }

    private void generateTableOfContents(PDFDocument doc, Stream stream, PDFPacketProperties packetProps)
    {
      if (!packetProps.IncludeTableOfContents)
      {
        return;
      }

      using (PDFTOCGenerator.PDFTOCGeneratorInfo tocGenInfo = new PDFTOCGenerator.PDFTOCGeneratorInfo(doc, packetProps.TOCWidth, packetProps.TOCHeight))
      {
        // With no start page, tocGenInfo keeps whatever TOCStartPage it was constructed with.
        if (packetProps.TOCStartPage.HasValue)
        {
          if (packetProps.UseLastPageAsTOCStartPage)
          {
            packetProps.TOCStartPage = doc.PageCount;
          }
          tocGenInfo.TOCStartPage = Convert.ToInt32(packetProps.TOCStartPage.Value);
        }

        using (PDFTOCGenerator tocGen = new PDFTOCGenerator(tocGenInfo))
        {
          int tocPageCount = tocGen.GetTOCPageCount();
          // One blank page of the TOC's page size is created at TOCStartPage - 1 per TOC page,
          // before LayoutTOC fills them.
          for (int i = 0; i < tocPageCount; i++)
          {
            doc.Document.CreatePage(tocGenInfo.TOCStartPage - 1, tocGenInfo.PageRect);
          }

          tocGen.LayoutTOC();

          //adjust page counts to include TOC, add TOC page count section
          var updatedPageCounts = new Dictionary<int, int>();
          // Sub-documents starting at or after the TOC start shift by the TOC page count, and the
          // TOC itself becomes a new entry. Example: {0:3, 3:2} with TOCStartPage 3 and two TOC
          // pages gives {0:3, 5:2, 3:2}.
          foreach (int key in packetProps.DocIndexPageCounts.Keys)
          {
            if (key >= packetProps.TOCStartPage)
            {
              var newKey = key + tocPageCount;
              updatedPageCounts.Add(newKey, packetProps.DocIndexPageCounts[key]);
            }
            else
            {
              updatedPageCounts.Add(key, packetProps.DocIndexPageCounts[key]);
            }
          }
          updatedPageCounts.Add(Convert.ToInt32(packetProps.TOCStartPage.Value), tocPageCount);
          packetProps.DocIndexPageCounts = updatedPageCounts;
        }
      }

      doc.Document.EmbedFonts(0);
      doc.Save(stream, PDFDocument.PDFContentType.PDF);
    }

    private void processWatermarks(PDFDocument doc, Stream stream, WatermarkAttributes watermarkProps)
    {
      if (watermarkProps == null) { return; }
      // EndPage is a zero-based last index taken after TOC insertion, so every page is in range.
      // The caller's object is changed in place.
      watermarkProps.EndPage = doc.PageCount - 1;
      List<WatermarkAttributes> processWatermarks = new List<WatermarkAttributes>();
      processWatermarks.Add(watermarkProps);
      PDFDocumentActions.ProcessWatermark(doc.Document, watermarkProps);
      doc.Save(stream, PDFDocument.PDFContentType.PDF);

      // The image watermark's stream is consumed here, so these attributes can't drive another
      // image watermark.
      if (watermarkProps.IsImageWatermark)
      {
        watermarkProps.WatermarkStream.Dispose();
      }
    }

    private void processHeadersAndFooters(PDFDocument doc, Stream stream, PDFPacketProperties props)
    {
      TextOverlayList headerFooterOverlayList = this.createTextOverlayList(props.HeaderAndFooterText);
      if (headerFooterOverlayList != null && headerFooterOverlayList.Count > 0)
      {
        int intPageCount = doc.PageCount;

        int tocStartPage = 0;
        // Tracks where the current sub-document starts, its length and the page number within it,
        // overriding the context's item numbers. Example: {0:3, 3:2} numbers pages 1/3, 2/3, 3/3,
        // 1/2, 2/2.
        int totalPagesInFragment = props.DocIndexPageCounts[0];
        int pageNumInFragment = 1;

        for (int i = 0; i < intPageCount; i++)
        {
          PDFPage page = doc.GetPage(i);
          Page pPage = page.DatalogicsPage;
          TextOverlay.Context context = this.generatePageContext(pPage, intPageCount);
          context._nCurItemPage = pageNumInFragment;
          context._nCurItemTotalPages = totalPagesInFragment;
          headerFooterOverlayList.ApplyToPage(pPage, context, intPageCount);
          pPage.UpdateContent();

          // On a sub-document's last page the next one starts at i + 1. After the document's final
          // page no lookup is made, so no key past the end is read.
          if (i == (tocStartPage + totalPagesInFragment - 1))
          {
            tocStartPage = i + 1;
            if (tocStartPage < intPageCount)
            {
              totalPagesInFragment = props.DocIndexPageCounts[tocStartPage];
              pageNumInFragment = 1;
            }
          }
          else
          {
            pageNumInFragment++;
          }
        }
        doc.Save(stream, PDFDocument.PDFContentType.PDF);
        headerFooterOverlayList.Dispose();
      }
    }

    private TextOverlayList createTextOverlayList(List<PDFText> headersAndFooters)
    {
      // Returns null for a null list, which the caller treats like an empty one. Each entry's text
      // wraps.
      ItemTextOverlayList overlayList = new ItemTextOverlayList();
      if (headersAndFooters == null)
      {
        return null;
      }

      foreach (PDFText item in headersAndFooters)
      {
        TextOverlay overlay = new TextOverlay(item.Text, this.textLocationToTextAnchor(item.Location));
        overlay.WrapText = true;
        overlayList.Add(overlay);
      }
      return overlayList;
    }

    private TextOverlay.Context generatePageContext(Page Page, Int32 TotalPages)
    {
      // Item, fragment and packet numbers all start from Page.PageNumber, with no rotation and a
      // fresh FontCache for each page.
      return new TextOverlay.Context
      {
        _pageRect = Page.CropBox,
        _nCurItemPage = Page.PageNumber,
        _nCurItemTotalPages = TotalPages,
        _nCurFragmentPage = Page.PageNumber,
        _nCurFragmentTotalPages = TotalPages,
        _nCurPacketPage = Page.PageNumber,
        _rotation = Datalogics.PDFL.PageRotation.Rotate0,
        _fontCache = new FontCache()
      };
    }

    private TextOverlay.TextAnchor textLocationToTextAnchor(TextLocation Location)
    {
      // Maps the six locations one to one, and any other value throws.
      switch (Location)
      {
        case TextLocation.BottomCenter:
          return TextOverlay.TextAnchor.BottomCenter;
        case TextLocation.BottomLeft:
          return TextOverlay.TextAnchor.BottomLeft;
        case TextLocation.BottomRight:
          return TextOverlay.TextAnchor.BottomRight;
        case TextLocation.TopCenter:
          return TextOverlay.TextAnchor.TopCenter;
        case TextLocation.TopLeft:
          return TextOverlay.TextAnchor.TopLeft;
        case TextLocation.TopRight:
          return TextOverlay.TextAnchor.TopRight;
        default:
          throw new Exception("Invalid TextLocation");
      }
    }

    private void addBookmark(PDFDocument doc, string nameLocalized, int bookmarkPageNum)
    {
      // The page number goes straight to ViewDestination. "Fit" shows the whole page, and each
      // call adds a child under the bookmark root.
      doc.Document.BookmarkRoot.CreateNewChild(nameLocalized).Action = new GoToAction(new ViewDestination(doc.Document, (int)bookmarkPageNum, "Fit", new Rect(), 1));
    }
  }
}
