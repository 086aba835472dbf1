/*
 * Wraps one Datalogics page with its parent PDFDocument and adds page-level work: rendering to an
 * image with optional downscaling and grayscale dithering, adding comment and typed annotations,
 * turning signature field annotations into page content, and listing visible comment texts.
 * Rendering goes through a BMP memory stream and retries at smaller scales when it fails. Methods
 * that change the page commit their changes with UpdateContent. Disposing the wrapper disposes the
 * page but not the parent document.
 */
using System;
using System.IO;
using Meldanix.Drawing;
using Datalogics.PDFL;
using Meldanix.Logging;
using System.Collections.Generic;
using Meldanix.PDF.Annotations;

namespace Meldanix.PDF
{
  public class PDFPage: IDisposable
  {
    public class PageComment
    {
      public int PageNumber;
      public string CommentText;
    }

    bool _isDisposed = false;

    private readonly Page _page;
    private readonly PDFDocument _parentDocument;

    public PDFPage(Page page, PDFDocument parentDocument)
    {
      this._page = page;
      _parentDocument = parentDocument;
    }

    public Page DatalogicsPage
    {
      get { return _page; }
    }

    public PDFDocument Document
    {
      get { return _parentDocument; }
    }

    public int PageNumber
    {
      get { return _page.PageNumber; }
    }

    /// <summary>
    /// Returns null when rendering fails, because every exception is logged and swallowed here,
    /// including the one getImage rethrows after its last retry.
    /// </summary>
    public IImage GetImage(ImageRenderingProperties props)
    {
      IImage image = null;

      try
      {
        using (PageImageParams pageImageParams = new PageImageParams())
        {
          Rect pageRect = _page.CropBox;
          double dpi = DatalogicsPDF.DEFAULT_DPI;
          ColorSpace colorSpace = ColorSpace.DeviceRGB;
          double scale = 1.0;

          if (props != null)
          {
            if (props.DotsPerInch > 0)
            {
              dpi = props.DotsPerInch;
            }
            if (props.ForceBlackAndWhite)
            {
              colorSpace = ColorSpace.DeviceGray;
            }
            // Scales so that the page's longer side fits the larger resize limit in pixels.
            // Example: a 612x792 pt page at 150 dpi is 1650 px tall, so a limit of 800 gives a
            // scale of about 0.48. Smaller pages keep scale 1.0 and are never enlarged.
            if (props.ResizeHeight > 0 || props.ResizeWidth > 0)
            {
              long maxsize = Math.Max(props.ResizeHeight, props.ResizeWidth);
              double res = (Math.Max(pageRect.RoundedHeight, pageRect.RoundedWidth) / 72.0) * dpi;
              if (maxsize < (int)res)
              {
                scale = (maxsize) / res;
              }
            }
          }

          pageImageParams.ImageColorSpace = colorSpace;
          pageImageParams.Smoothing = SmoothFlags.SmoothText |
            SmoothFlags.SmoothImages	| SmoothFlags.SmoothVector;
          pageImageParams.PageDrawFlags = DrawFlags.Default |
            DrawFlags.UseLowQualityPageCaching;
          pageImageParams.BypassCopyPerm = true;


          image = getImage(pageRect, pageImageParams, _page, dpi, scale, 0);

          // Post-processing commands
          if (props != null && props.ForceBlackAndWhite)
          {
            // The page was rendered in DeviceGray, and this step then dithers it to monochrome.
            image.DiffusionMono();
          }
        }

      }
      catch (LibraryException exception)
      {
        ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception));
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(e);
      }
      return image;
    }

    /// <summary>
    /// Construct a bitmap of a page with potential downsizing of the image based on the pages megapixel count.
    /// </summary>
    /// <param name="pageRect">The size of the page</param>
    /// <param name="pip">The constructed params for processing the image conversion</param>
    /// <param name="page">The page from the PDFL library</param>
    /// <param name="dpi">The dots per inch</param>
    /// <param name="scale">Flags if the resize operation should need to commence or not</param>
    /// <param name="retryCount">Number of downsizing attempts made so far; the recursion stops after three.</param>
    /// <returns></returns>
    static private IImage getImage(Rect pageRect, PageImageParams pip, Page page,
                                   double dpi, double scale, int retryCount)
    {
      IImage img = null;

      try
      {
        // The render resolution carries the scale, while SetDPI below records the unscaled dpi, so
        // a downscaled image still reports the requested dpi.
        pip.HorizontalResolution = dpi * scale;
        pip.VerticalResolution = dpi * scale;

        // Datalogics is not guaranteed to release memory after calls to
        // GetBitmap and Image.FromBmp. We don't want any damages when the
        // memory is released, so the using statement enforces proper cleanup.
        using (MemoryStream asBmp = new MemoryStream())
        {
          // By converting to BMP instead of directly to an
          // Image, we reduce the chance of having
          // to adjust the bitmap before calling Image.FromBmp()
          using (System.Drawing.Bitmap bitmap = page.GetBitmap(pageRect, pip))
          {
            bitmap.Save(asBmp, System.Drawing.Imaging.ImageFormat.Bmp);
          }
          // Rewinds after writing so that FromStream reads the bitmap from its start.
          asBmp.Position = 0;
          img = Meldanix.Drawing.Image.FromStream(asBmp);
        }

        // Set our dpi so we don't have surprises
        img.SetDPI((int)dpi, (int)dpi);
      }
      catch (Exception e)
      {
        if (e.InnerException is LibraryException)
        {
          ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(
             (LibraryException)e.InnerException));
        }
        
        // Each failure lowers the scale by 0.25 and recurses. Starting at 1.0, the attempts run at
        // 1.0, 0.75, 0.5 and 0.25, and the fourth failure is rethrown.
        if (retryCount >= 3)
        {
          throw;
        }

        double estimateMemoryUsage = pageRect.RoundedWidth / 72 * pip.HorizontalResolution * (pageRect.RoundedHeight / 72 * pip.VerticalResolution);
        TraceLogWriter.Write(string.Format("Failed to acquire requested memory. Page {0} was requested as a {1} megapixel image. Downsizing attempt {2}/3",
                                    page.PageNumber, estimateMemoryUsage * scale / 1000000, ++retryCount));
        scale -= 0.25;
        img = getImage(pageRect, pip, page, dpi, scale, retryCount);
      }

      return img;
    }

    public void AddComment(PDFComment comment, System.Windows.Point pageTarget, System.Windows.Size iconSize, double iconDPI)
    {
      // Converts the icon's pixel size to points at 72 per inch, so 24 px at 96 dpi gives 18 pt.
      // The horizontal extent comes from the icon width and the vertical extent from its height.
      double pointHeight = iconSize.Width * 72 / iconDPI;
      double pointWidth = iconSize.Height * 72 / iconDPI;

      try
      {

        // The rectangle spans from pageTarget to X plus the width and Y minus the height, in page
        // coordinates.
        Datalogics.PDFL.Rect annotRect = new Datalogics.PDFL.Rect(pageTarget.X, pageTarget.Y, pageTarget.X + pointHeight, pageTarget.Y - pointWidth);
        using (Datalogics.PDFL.Annotation annot = new Datalogics.PDFL.Annotation(this.DatalogicsPage, "Text", annotRect))
        {
          annot.Flags = (AnnotationFlags.Print);
          annot.Contents = comment.Text;

          PDFDict pdfDict = annot.PDFDict;
          PDFName Name = new PDFName("Comment", this.Document.Document, false);

          pdfDict.Put("Name", Name);
          annot.Color = new Datalogics.PDFL.Color(1, 1, 0);
        }

        // Update the content.
        this.DatalogicsPage.UpdateContent();
      }
      catch (LibraryException exception)
      {
        ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception));
        throw;
      }
    }

    public T AddAnnotation<T>(PDFAnnotationProperties properties) where T : IAnnotationInitializer, IAnnotation, new()
    {
      try
      {
        T Iannotation = new T();
        // The caller's properties are pointed at this page before Initialize reads them. Failures
        // are logged and rethrown.
        properties.PDFPage = this.DatalogicsPage;
        Iannotation.Initialize(properties);

        return Iannotation;
      }
      catch (Exception e)
      {
        ErrorViewerWriter.WriteMessage(e.Message);
        throw;
      }
    }

    public void FlattenSignatures()
    {
      var sigIndices = new List<int>();
      // The first pass only collects the indexes of annotations whose dictionary has FT = Sig,
      // because removing during this loop would shift the indexes still to be visited.
      for (int annotIdx = 0; annotIdx < this.DatalogicsPage.NumAnnotations; annotIdx++)
      {
        using (Annotation annot = this.DatalogicsPage.GetAnnotation(annotIdx))
        {
          if (annot == null)
          {
            continue;
          }

          PDFDict annotDict = annot.PDFDict;
          if (annotDict == null || !annotDict.Contains("FT"))
          {
            continue;
          }

          PDFName fieldType = annotDict.Get("FT") as PDFName;
          if (fieldType != null && String.Compare(fieldType.Value, "Sig") == 0)
          {
            sigIndices.Add(annotIdx);
          }
        }
      }

      if (sigIndices.Count > 0)
      {
        // Removing from the highest index down keeps the remaining indexes valid. Example:
        // signatures at 1 and 4 are removed as 4, then 1.
        sigIndices.Reverse();
        foreach (var annotIdx in sigIndices)
        {
          using (Annotation annot = this.DatalogicsPage.GetAnnotation(annotIdx))
          {
            Form appearance = annot.NormalAppearance;
            if (appearance != null)
            {
              Form appearanceClone = appearance.Clone();

              // The clone moves to the rectangle's lower-left corner, so it draws where the field
              // appeared, and then becomes page content. A signature with no appearance is simply
              // removed.
              appearanceClone.Translate(annot.Rect.Left, annot.Rect.Bottom);
              this.DatalogicsPage.Content.AddElement(appearanceClone);
            }
          }
          this.DatalogicsPage.RemoveAnnotation(annotIdx);
        }

        this.DatalogicsPage.UpdateContent();
      }
    }

    public List<PageComment> GetComments()
    {
      List<PageComment> comments = new List<PageComment>();

      for (int idx = 0; idx < this.DatalogicsPage.NumAnnotations; idx++)
      {
        using (Annotation annot = this.DatalogicsPage.GetAnnotation(idx))
        {
          if (annot == null)
          {
            continue;
          }

          // Popups, annotations with empty text and hidden annotations are skipped.
          if (annot.Subtype == "Popup")
          {
            continue;
          }

          if (String.IsNullOrEmpty(annot.Contents))
          {
            continue;
          }

          if (annot.Flags.HasFlag(AnnotationFlags.Hidden))
          {
            continue;
          }

          comments.Add(new PageComment {
            PageNumber = this.PageNumber,
            CommentText = annot.Contents
          });
        }
      }

      return comments;
    }

    #region IDisposable Members
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
    #region Dispose
    /// <summary>
    /// Dispose of all internal resources
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      // The page is disposed only through Dispose(), and the parent document stays open.
      // _isDisposed is set on every call.
      if (!_isDisposed)
      {
        if (disposing)
        {
          if (_page != null)
          {
            _page.Dispose();
          }
        }
      }
      _isDisposed = true;
    }
    #endregion
  }
}
