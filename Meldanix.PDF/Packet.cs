using System;
using System.Collections.Generic;
using System.IO;
using Datalogics.PDFL;
using Path = System.IO.Path;
using Meldanix.Common;
using Meldanix.Logging;

namespace Meldanix.PDF
{
  /// <summary>
  /// Packet object.  Describes a PDF Packet.
  /// </summary>
  public class Packet : IDisposable
  {
    #region Constructors
    /// <summary>
    /// Constructor for packet objects.
    /// </summary>
    public Packet()
      : base()
    {
      // With no options given, pages are inserted with every kind of attached data, but fonts are
      // not embedded on save.
      this.PacketOptions = PacketFlags.InsertPagesAll;
    }

    /// <summary>
    /// Constructor for packet objects.
    /// </summary>
    /// <param name="options"></param>
    public Packet(PacketFlags options)
    {
      this.PacketOptions = options;
    }
    #endregion

    #region Close
    /// <summary>
    /// Close this packet.
    /// </summary>
    public void Close()
    {
      // Calling Close more than once does nothing after the first call, because _packet is set to
      // null here.
      if (_packet != null)
      {
        // close the history state
        _packet.Close();
        _packet.Dispose();
        _packet = null;

        // delete file
        if (!string.IsNullOrEmpty(_tempFile))
        {
          // The temp file only exists once a stream save or incremental save has happened, so it
          // is deleted only if a path was recorded.
          File.Delete(_tempFile);
          _tempFile = null;
        }

        _fontCache.Clear();
      }
    }
    #endregion
    #region Overlays
    /// <summary>
    /// Add an overlay that applies to all pages in the packet.
    /// </summary>
    /// <remarks>Global overlays will always have the /global flag set</remarks>
    public void AddGlobalOverlay(TextOverlay overlay)
    {
      _globalOverlays.Add(overlay);
    }
    #endregion
    #region Bookmarks
    /// <summary>
    /// Applies a bookmark on the packet
    /// </summary>
    /// <param name="szLabel">name of the bookmark</param>
    /// <param name="pagenum">page number</param>
    private void AddBookmark(string szLabel, int pagenum)
    {
      try
      {
        // The page number is zero-based. The view keeps the left edge and zoom unchanged and only
        // scrolls to the top of the media box.
        using (Page page = _packet.GetPage(pagenum))
        {
          using (Bookmark mark = _packet.BookmarkRoot)
          {
            using (Bookmark childMark = mark.CreateNewChild(szLabel))
            {
              using (Rect pageView = new Rect())
              {
                pageView.Left = 0;
                pageView.Top = page.MediaBox.Top;
                pageView.Right = 0;
                pageView.Bottom = 0;

                // A zoom of 0 with the "XYZ" view type keeps the reader's current zoom level.
                using (ViewDestination viewDest = new ViewDestination(_packet, pagenum, "XYZ", pageView, 0))
                {
                  using (GoToAction childAction = new GoToAction(viewDest))
                  {
                    childMark.Action = childAction;
                  }
                }
              }
            }
          }

          // update the page
          page.UpdateContent();
        }
      }
      catch (LibraryException exception)
      {
        // The error is logged and then thrown again, so the caller still sees the library
        // exception.
        ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception));
        throw;
      }
    }
    #endregion

    #region PacketFlags
    /// <summary>
    /// Packet options.
    /// </summary>
    public enum PacketFlags
    {
      /// <summary>
      /// Embed fonts in the PDF packet
      /// </summary>
      FileEmbedFonts = 0x0001,

      /// <summary>
      /// These values are bit flags and may be combined. Each one adds the matching PageInsertFlags
      /// value when fragments are inserted.
      /// </summary>
      InsertPagesAll = 0x0002,
      InsertPagesThreads = 0x0004,
      InsertPagesBookmarks = 0x0008,
      Recalculate = 9,
      // The caller hands the packet the source streams to close; no source gives the bit.
      OwnStreams = 0x0010,
      // The ROI packet task's print-on-demand mode and annotation splitting; nothing reads them and
      // no source gives their bits, so they take the highest free ones.
      Pod = 0x40000000,
      SplitAnnotations = 0x20000000,
    }
    #endregion

    #region Properties
    /// <summary>
    /// Packet creation options.
    /// </summary>
    /// <value>Options</value>
    public PacketFlags PacketOptions { get; set; }
    #endregion

    #region Save
    /// <summary>
    /// Save to a file.
    /// </summary>
    /// <param name="szDestPath">Save to path.</param>
    /// <returns>True if successful.</returns>
    public bool Save(string szDestPath)
    {
      try
      {
        // if the file embed fonts option is set, embed the fonts
        if (FlagUtility.IsFlagSet(this.PacketOptions, PacketFlags.FileEmbedFonts))
        {
          // Fonts are embedded into the working document itself, so later saves of this packet
          // also include them.
          _packet.EmbedFonts();
        }

        _packet.Save(SaveFlags.Full, szDestPath);
        return true;
      }
      catch (LibraryException exception)
      {
        ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception));
        throw;
      }
    }
    #region SaveInternal
    private void SaveInternal(SaveFlags flags)
    {
      try
      {
        // The first save to a new temp file has to be a full save, because an incremental save
        // only adds to an existing file. Later saves to the same file keep the flags the caller
        // passed.
        if (StringUtils.IsNullOrEmpty(_tempFile))
        {
          _tempFile = Path.GetTempFileName();
          flags |= SaveFlags.Full;
        }

        _packet.Save(flags, _tempFile);
      }
      catch (LibraryException exception)
      {
        ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception));
        throw;
      }
    }

    /// <summary>
    /// Commit changes to the packet and make it accessible through the stream
    /// or by saving to a file.
    /// </summary>
    public void SaveIncremental()
    {
      SaveInternal(SaveFlags.None);
    }
    /// <summary>
    /// Save to supplied stream.
    /// </summary>
    /// <remarks>Uses an internal temporary file which will be cleaned up in the Close() method.
    /// The caller must dispose of the given stream.</remarks>
    /// <param name="stream">Stream to save to.</param>
    /// <returns>True if successful.</returns>
    public bool Save(System.IO.Stream stream)
    {
      // if the file embed fonts option is set, embed the fonts
      if (FlagUtility.IsFlagSet(this.PacketOptions, PacketFlags.FileEmbedFonts))
      {
        _packet.EmbedFonts();
      }

      // This writes a full save to the temp file, then copies that file to the caller's stream.
      // The temp file is kept until Close.
      SaveInternal(SaveFlags.Full | SaveFlags.OptimizeFonts);

      using (System.IO.FileStream tempStream = System.IO.File.OpenRead(_tempFile))
      {
        StreamUtils.CopyStreamToStream(tempStream, stream);
      }
      return true;
    }
    #endregion
    #endregion
    #region ConstrainTextLength
    /// <summary>
    /// maxwidth is in hundredths of an inch; 72/100 turns it into points. For example, 300 becomes
    /// a limit of 216 points.
    /// </summary>
    private string ConstrainTextLength(string szText, double fontpoints, long maxwidth)
    {
      try
      {
        // sub out any string that is too long.
        String szReturnString = szText;
        Font font = _fontCache.GetFont("Arial");
        using (TextState textState = new TextState())
        {
          textState.FontSize = fontpoints;
          using (GraphicState gs = new GraphicState())
          {
            using (Matrix matrix = new Matrix())
            {
              while (true)
              {
                using (Text text = new Text())
                {
                  using (TextRun textRun = new TextRun(szReturnString, font, gs, textState, matrix))
                  {
                    text.AddRun(textRun);
                    using (Point advancePoint = text.GetAdvanceForTextRun(0))
                    {
                      // Each pass cuts the text at its last space and adds "...". If no space is
                      // left, the text is returned still too wide.
                      if (advancePoint.H > (maxwidth * 72.0 / 100.0))
                      {
                        int index = szReturnString.LastIndexOf(' ');
                        if (index < 0)
                        {
                          break;
                        }

                        // After the first pass, the "..." added earlier is part of the text being
                        // measured and cut again.
                        szReturnString = szReturnString.Substring(0, index);
                        szReturnString += "...";
                      }
                      else
                      {
                        break;
                      }
                    }
                  }
                }
              }
            }
          }
        }

        return szReturnString;
      }
      catch (LibraryException exception)
      {
        ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception));
        throw;
      }
    }
    #endregion
    #region AddPacketFragment
    /// <summary>
    /// Add a packet fragment to this packet.
    /// </summary>
    /// <param name="fragment">packet.</param>
    /// <returns>Number of items added.</returns>
    public long AddPacketFragment(PacketFragment fragment)
    {
      long nItemsAdded = 0;
      long nPagesOverlaid = 0;

      TextOverlay.Context context = new TextOverlay.Context();
      context._nCurFragmentPage = 0;
      // _nCurPacketPage starts at the current page count. Since pages are zero-based, that is the
      // index of the first page to be inserted.
      context._nCurFragmentTotalPages = fragment.NumValidPages();
      context._nCurPacketPage = _packet.NumPages;
      context._fontCache = _fontCache;
      context._deferredOverlays = _deferredOverlays;

      foreach (PacketItem item in fragment)
      {
        try
        {
          context._nCurItemPage = 0;
          context._nCurItemTotalPages = item.Document.NumPages;

          int iFirstPageNum = context._nCurPacketPage;

          // Page inheritance is always kept. The other insert flags come only from PacketOptions.
          PageInsertFlags flags = PageInsertFlags.DoNotRemovePageInheritance;
          if (FlagUtility.IsFlagSet(this.PacketOptions, PacketFlags.InsertPagesAll))
          {
            flags |= PageInsertFlags.All;
          }
          if (FlagUtility.IsFlagSet(this.PacketOptions, PacketFlags.InsertPagesBookmarks))
          {
            flags |= PageInsertFlags.Bookmarks;
          }
          if (FlagUtility.IsFlagSet(this.PacketOptions, PacketFlags.InsertPagesThreads))
          {
            flags |= PageInsertFlags.Threads;
          }

          int existingPageCount = _packet.NumPages;
          try
          {
            // Fonts are loaded before inserting. If the insert fails, every indirect object is
            // enumerated first and then the insert is tried once more. A second failure goes to
            // the LibraryException handler below.
            item.Document.GetFonts(0, item.Document.NumPages - 1);
            _packet.InsertPages(Document.LastPage, item.Document, 0, Document.AllPages, flags);
          }
          catch
          {
            Document doc = item.Document;
            doc.EnumIndirectPDFObjects(new PDFObjectEnumeration());
            doc.GetFonts(0, doc.NumPages - 1);
            _packet.InsertPages(Document.LastPage, doc, 0, Document.AllPages, flags);
          }
          nItemsAdded++;
          
          // The real number of inserted pages replaces the document's own count. Overlays loop
          // over this number, so it must match what the packet actually gained.
          context._nCurItemTotalPages = _packet.NumPages - existingPageCount;

          // The inserted pages are committed to disk before the source item is unloaded.
          SaveIncremental();

          item.UnloadFromMemory();

          // For each new packet page, run through any fragment, global
          // or item overlays, and commit them to the page.
          while (context._nCurItemPage < context._nCurItemTotalPages)
          {
            using (Page page = _packet.GetPage(context._nCurPacketPage))
            {
              bool bPageChanged = false;
              context._pageRect = page.CropBox;
              context._rotation = page.Rotation;

              // The non-short-circuit | makes sure all three overlay lists run on every page, even
              // after one of them has already changed it.
              if (bPageChanged |
                _globalOverlays.ApplyToPage(page, context) |
                fragment.Overlays.ApplyToPage(page, context) |
                item.Overlays.ApplyToPage(page, context))
              {
                page.UpdateContent();
                nPagesOverlaid++;
              }

              context._nCurItemPage++;
              context._nCurFragmentPage++;
              context._nCurPacketPage++;
            }

            // Flush the history state to the file so that large packets
            // don't use as much memory
            if (nPagesOverlaid > 0 && nPagesOverlaid % INCREMENTAL_SAVE_PAGE_COUNT_SIZE == 0)
            {
              SaveIncremental();
              nPagesOverlaid = 0;
            }
          }

          string szBookmarkName = item.Bookmark;
          if (!string.IsNullOrEmpty(szBookmarkName))
          {
            // iFirstPageNum was captured before the insert, so the bookmark points at the item's
            // first page.
            AddBookmark(szBookmarkName, iFirstPageNum);
          }

          // Save and free memory
          SaveIncremental();
        }
        catch (LibraryException le)
        {
          ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(le));
          // If the item handles the error, the item is skipped and the next one is processed.
          // Items added so far stay counted.
          if (!item.HandlePdfLibraryException(le))
          {
            throw;
          }
        }
      }


      return nItemsAdded;
    }
    #endregion
    #region ApplyDeferredTextOverlays

    /// <summary>
    /// The number of changed pages between incremental saves in both overlay loops.
    /// </summary>
    private const int INCREMENTAL_SAVE_PAGE_COUNT_SIZE = 200;

    /// <summary>
    /// Apply deferred overlays, if any.
    /// </summary>
    public void ApplyDeferredTextOverlays(List<string> pdfExceptions = null)
    {
      try
      {
        if (!_deferredOverlays.HasItems())
        {
          return;
        }

        // The total page count is taken once, after every fragment has been added. This is why
        // these overlays are deferred: their text can use the final page total.
        int nTotalPacketPages = _packet.NumPages;
        int nPagesOverlaid = 0;

        var iter = _deferredOverlays.MapPageToOverlays.GetEnumerator();
        while (iter.MoveNext())
        {
          int pagenum = iter.Current.Key;
          List<DeferredTextOverlay> cachedOverlays = iter.Current.Value;

          using (Page page = _packet.GetPage(pagenum))
          {
            foreach (DeferredTextOverlay deferredOverlay in cachedOverlays)
            {
              using (Datalogics.PDFL.Text textElement = deferredOverlay.Overlay.BuildPDFText(deferredOverlay.Context, nTotalPacketPages))
              {
                page.Content.AddElement(textElement);
              }
            }

            try
            {
              page.UpdateContent();
              nPagesOverlaid++;
            }
            catch (Exception e)
            {
              // A failed page update only records a message when a list was provided. Without one,
              // the failure is silently skipped and the page is not counted.
              if (pdfExceptions != null)
              {
                // Page numbers are reported one-based.
                var exceptionText = string.Format("Could not apply deferred overlay to page {0} of packet.  Additional information is available in the diagnostics logs.", (page.PageNumber + 1).ToString());
                pdfExceptions.Add(exceptionText);

                exceptionText += " | " + e.ToString();
                ErrorViewerWriter.Write(0, "AppServer", "Module", "ApplyDeferredTextOverlays", exceptionText, Microsoft.Extensions.Logging.LogLevel.Error);
              }
            }

            // Flush the history state to the file so that large packets
            // don't use as much memory
            if (nPagesOverlaid > 0 && nPagesOverlaid % INCREMENTAL_SAVE_PAGE_COUNT_SIZE == 0)
            {
              SaveIncremental();
              nPagesOverlaid = 0;
            }
          }
        }

        // Complete any remaining save commits
        if (nPagesOverlaid > 0)
        {
          SaveIncremental();
        }
      }
      catch (LibraryException exception)
      {
        ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception));
        throw;
      }
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Dispose of all internal resources
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose of all internal resources
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_isDisposed)
      {
        if (disposing)
        {
          if (_packet != null)
          {
            Close();
          }

          // Close disposes _packet, sets it to null and deletes the temp file.
          _deferredOverlays.Dispose();

          if (_globalOverlays != null)
          {
            foreach (TextOverlay overlay in _globalOverlays)
            {
              overlay.Dispose();
            }
            _globalOverlays.Dispose();
          }

          _fontCache.Clear();
        }
        _isDisposed = true;
      }
    }
    #endregion

    private bool _isDisposed = false;

    private TextOverlayList _globalOverlays = new GlobalTextOverlayList();
    private DeferredTextOverlayList _deferredOverlays = new DeferredTextOverlayList();
    private Datalogics.PDFL.Document _packet = new Datalogics.PDFL.Document();
    /// <summary>
    /// Intermediate file used for modification and saving of the packet.
    /// </summary>
    private string _tempFile = string.Empty;
    private FontCache _fontCache = new FontCache();
  }
}
