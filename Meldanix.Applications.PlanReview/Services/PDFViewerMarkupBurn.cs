/*
 * Burns plan-review markups (lines, arrows, leader lines, rectangles, ellipses, text boxes,
 * stamps, polylines, measurements and notes) into a PDF page as permanent page content through the
 * Datalogics PDFL library. Most public Burn methods first build a pixel-to-PDF matrix with
 * GetPagePixelToPagePdfMatrix. They then convert the model's transformed pixel points with
 * TransformWindowsPoint, assemble paths, images or text runs, and append them to the page's
 * Content, so later elements paint over earlier ones. Drawing primitives such as MakePath,
 * AddLineToPath and AddArrowheadToPath set stroke, fill and paint operation, while BuildPDFText
 * and AddText handle fonts, wrapping and rotation. CompletePageBurn is meant to run after the Burn
 * calls for a page, and most methods log a DLLibraryException and rethrow it unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DLBlendMode = Datalogics.PDFL.BlendMode;
using DLColor = Datalogics.PDFL.Color;
using DLExtendedGraphicState = Datalogics.PDFL.ExtendedGraphicState;
using DLFont = Datalogics.PDFL.Font;
using DLFontCreateFlags = Datalogics.PDFL.FontCreateFlags;
using DLGraphicState = Datalogics.PDFL.GraphicState;
using DLImage = Datalogics.PDFL.Image;
using DLLibraryException = Datalogics.PDFL.LibraryException;
using DLMatrix = Datalogics.PDFL.Matrix;
using DLPage = Datalogics.PDFL.Page;
using DLPageRotation = Datalogics.PDFL.PageRotation;
using DLPath = Datalogics.PDFL.Path;
using DLPathPaintOpFlags = Datalogics.PDFL.PathPaintOpFlags;
using DLPoint = Datalogics.PDFL.Point;
using DLRect = Datalogics.PDFL.Rect;
using DLText = Datalogics.PDFL.Text;
using DLTextRun = Datalogics.PDFL.TextRun;
using DLTextState = Datalogics.PDFL.TextState;
using Meldanix.Applications.PlanReview.Services;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.PlanReview.PDFViewer.Models;
using Meldanix.Logging;
using Meldanix.PDF;
using PDFModelColor = Meldanix.Common.Core.PlanReview.PDFViewer.Models.ModelColor;
using System.Windows;
using Point = System.Windows.Point;

namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// This class provides methods for burning various markups into PDF pages.
    /// </summary>
    public static class PDFViewerMarkupBurn
    {
        /// <summary>
        /// Cubic Bézier constant 4/3·(√2−1) ≈ 0.5523: placing each control point this fraction of
        /// the way from a side midpoint toward the box corner lets four curves approximate an
        /// ellipse inscribed in the box.
        /// </summary>
        private static double kappa = ((Math.Sqrt(2.0) - 1.0) * 4.0) / 3.0;
        /// <summary>
        /// Complement of kappa, about 0.4477, the weight kept on the midpoint when BurnEllipse
        /// blends a midpoint with a corner.
        /// </summary>
        private static double invertedKappa = (1.0 - kappa);

        /// <summary>
        /// Burn methods only append elements to the page's Content; this asks the library to update
        /// the page from those elements, so it belongs after the last Burn call for a page. As in
        /// the other methods here that catch DLLibraryException, the formatted details are logged
        /// and the same exception is rethrown with throw; so callers see the original stack.
        /// </summary>
        public static void CompletePageBurn(PDFPage page)
        {
            try
            {
                page.DatalogicsPage.UpdateContent();
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns a plain stroked segment between the model's transformed start and end points;
        /// ending styles are not looked at here, unlike BurnArrow. The matrix and the path are both
        /// disposed once the path has been added to the content.
        /// </summary>
        public static void BurnLine(LineAnnotationModel lineModel, PDFPage page)
        {
            try
            {
                using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                using (var path = MakePath(ColorFromModelColor(lineModel.LineColor), null, lineModel.LineWidth))
                {
                    AddLineToPath(path, lineModel.TransformedStartPoint, lineModel.TransformedEndPoint, matrix);

                    page.DatalogicsPage.Content.AddElement(path);
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns the line plus arrowheads, but only when at least one end has a style other than
        /// None; a model with both ends None adds nothing at all. The shaft is added before the
        /// heads, so the heads paint over it.
        /// </summary>
        public static void BurnArrow(LineAnnotationModel lineModel, PDFPage page)
        {
            try
            {
                if (lineModel.LineStartStyle != LineEndingStyle.None || lineModel.LineEndStyle != LineEndingStyle.None)
                {
                    using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                    {
                        using (var path = MakePath(ColorFromModelColor(lineModel.LineColor), null, lineModel.LineWidth))
                        {
                            AddLineToPath(path, lineModel.TransformedStartPoint, lineModel.TransformedEndPoint, matrix);
                            page.DatalogicsPage.Content.AddElement(path);
                        }

                        // Burn in arrowheads.
                        AddArrowheads(lineModel, lineModel.TransformedStartPoint, lineModel.TransformedEndPoint, page, matrix);
                    }
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns a callout in this painting order: the line from the start point toward the box, a
        /// solid arrowhead at the start, the box outline and fill, then the wrapped text inside the
        /// box. All geometry is computed in pixel space and converted with one shared matrix.
        /// </summary>
        public static void BurnLeaderLine(LeaderLineAnnotationModel leaderLineModel, PDFPage page)
        {
            try
            {
                using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                {
                    // Centre taken from Bounds.Left and Bounds.Top together with the model's own
                    // Right and Bottom; it is used only to give shortenedEnd its direction.
                    Point rectMidPoint = new Point((leaderLineModel.Bounds.Left + leaderLineModel.Right) / 2, (leaderLineModel.Bounds.Top + leaderLineModel.Bottom) / 2);
                    // Point on the line from the end point toward the box centre, found with
                    // distance -20; the line is drawn in two pieces through it, and it also aims
                    // the start arrowhead.
                    Point shortenedEnd = GeometryMath.FindPointOnLineAtDistanceFromP1(leaderLineModel.TransformedEndPoint, rectMidPoint, -20);

                    using (var linePath = MakePath(ColorFromModelColor(leaderLineModel.LineColor), null, leaderLineModel.LineWidth))
                    {
                        // Each AddLineToPath call appends its own closed subpath, so both pieces
                        // share one stroke colour and width.
                        AddLineToPath(linePath, leaderLineModel.TransformedStartPoint, shortenedEnd, matrix);
                        AddLineToPath(linePath, shortenedEnd, leaderLineModel.TransformedEndPoint, matrix);
                        page.DatalogicsPage.Content.AddElement(linePath);
                    }

                    // Stroke and fill both use the line colour, giving a solid triangle.
                    using (var arrowPath = MakePath(ColorFromModelColor(leaderLineModel.LineColor), ColorFromModelColor(leaderLineModel.LineColor), leaderLineModel.LineWidth))
                    {
                        AddArrowheadToPath(arrowPath, leaderLineModel.TransformedStartPoint, shortenedEnd, matrix);
                        page.DatalogicsPage.Content.AddElement(arrowPath);
                    }

                    // Corners are converted to PDF space before the outline is built; p3, p4, p2,
                    // p1 walk top-left, top-right, bottom-right, bottom-left.
                    Point p1 = TransformWindowsPoint(leaderLineModel.TransformedBottomLeft, matrix);
                    Point p2 = TransformWindowsPoint(leaderLineModel.TransformedBottomRight, matrix);
                    Point p3 = TransformWindowsPoint(leaderLineModel.TransformedTopLeft, matrix);
                    Point p4 = TransformWindowsPoint(leaderLineModel.TransformedTopRight, matrix);

                    using (var rectPath = MakePath(ColorFromModelColor(leaderLineModel.LineColor), ColorFromModelColor(leaderLineModel.FillColor), leaderLineModel.LineWidth))
                    {
                        var graphicState = rectPath.GraphicState;

                        // PaintOp starts empty and gains Stroke or Fill only for colours that are
                        // present, so a box with neither colour is still added but paints nothing.
                        rectPath.PaintOp = DLPathPaintOpFlags.None;
                        rectPath.PaintOp |= (leaderLineModel.LineColor.HasColor) ? DLPathPaintOpFlags.Stroke : 0; // use the LineColor to stroke the boundary
                        rectPath.PaintOp |= (leaderLineModel.FillColor.HasColor) ? DLPathPaintOpFlags.Fill : 0; // use the FillColor to fill the path

                        rectPath.GraphicState = graphicState;

                        rectPath.MoveTo(new DLPoint(p3.X, p3.Y));
                        rectPath.AddLine(new DLPoint(p4.X, p4.Y));
                        rectPath.AddLine(new DLPoint(p2.X, p2.Y));
                        rectPath.AddLine(new DLPoint(p1.X, p1.Y));
                        // ClosePath supplies the left edge from bottom-left back to top-left.
                        rectPath.ClosePath();

                        page.DatalogicsPage.Content.AddElement(rectPath);
                    }

                    var strokeColor = ColorFromModelColor(leaderLineModel.TextColor);

                    // Bounding box of all four PDF-space corners; for a rotated box this is the
                    // enclosing axis-aligned rectangle, which BuildPDFText uses for placement and
                    // wrap width.
                    var rectBounds = new Rect(p3, p2);
                    rectBounds.Union(p4);
                    rectBounds.Union(p1);

                    // Bold or italic picks a separate font name only for the six families mapped
                    // in GetDecoratedFontName.
                    var decoratedFontName = GetDecoratedFontName(leaderLineModel.FontFamilyName, leaderLineModel.IsBoldFont, leaderLineModel.IsItalicFont);

                    using (var text = BuildPDFText(leaderLineModel.Text, decoratedFontName, leaderLineModel.FontSize, strokeColor, rectBounds, leaderLineModel.TextAngle, page.DatalogicsPage))
                    {
                        page.DatalogicsPage.Content.AddElement(text);
                    }
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns a closed four-corner box. With hasTransparency both stroke and fill are painted
        /// using the fill colour's opacity whatever HasColor says; otherwise each is painted only
        /// if its colour is present.
        /// </summary>
        public static void BurnRectangle(RectangleAnnotationModel rectangleModel, PDFPage page, bool hasTransparency)
        {
            try
            {
                using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                using (var path = MakePath(ColorFromModelColor(rectangleModel.LineColor), ColorFromModelColor(rectangleModel.FillColor), rectangleModel.LineWidth))
                {
                    var graphicState = path.GraphicState;

                    path.PaintOp = DLPathPaintOpFlags.None;

                    if (hasTransparency)
                    {
                        // An extended graphic state is created only when the path has none, so an
                        // existing one is reused.
                        if (graphicState.ExtendedGraphicState == null)
                        {
                            graphicState.ExtendedGraphicState = new DLExtendedGraphicState();
                        }

                        // Stroke opacity is also taken from FillColor, so outline and interior
                        // share one opacity value.
                        graphicState.ExtendedGraphicState.OpacityForStroking = rectangleModel.FillColor.Opacity;
                        graphicState.ExtendedGraphicState.OpacityForOtherThanStroking = rectangleModel.FillColor.Opacity;

                        // Screen blending is applied only for partial opacity; a fully opaque fill
                        // keeps the default blend mode.
                        if (rectangleModel.FillColor.OpacityIsPartial)
                        {
                            graphicState.ExtendedGraphicState.BlendMode = DLBlendMode.Screen;
                        }

                        path.PaintOp = DLPathPaintOpFlags.Stroke | DLPathPaintOpFlags.Fill;
                    }
                    else
                    {
                        path.PaintOp |= (rectangleModel.LineColor.HasColor) ? DLPathPaintOpFlags.Stroke : 0; // use the LineColor to stroke the boundary
                        path.PaintOp |= (rectangleModel.FillColor.HasColor) ? DLPathPaintOpFlags.Fill : 0; // use the FillColor to fill the path
                    }

                    // Written back after the opacities and paint flags are settled so they are
                    // stored with the path.
                    path.GraphicState = graphicState;

                    var p1 = TransformWindowsPoint(rectangleModel.TransformedBottomLeft, matrix);
                    var p2 = TransformWindowsPoint(rectangleModel.TransformedBottomRight, matrix);
                    var p3 = TransformWindowsPoint(rectangleModel.TransformedTopLeft, matrix);
                    var p4 = TransformWindowsPoint(rectangleModel.TransformedTopRight, matrix);

                    // Same corner order as the leader-line box, starting at the top-left corner.
                    path.MoveTo(new DLPoint(p3.X, p3.Y));
                    path.AddLine(new DLPoint(p4.X, p4.Y));
                    path.AddLine(new DLPoint(p2.X, p2.Y));
                    path.AddLine(new DLPoint(p1.X, p1.Y));
                    path.ClosePath();

                    page.DatalogicsPage.Content.AddElement(path);
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns a text box: BurnRectangle draws its frame and fill first, without transparency, so
        /// the text added afterwards paints on top. The rectangle step builds its own matrix, and
        /// this method builds a second one for the text corners.
        /// </summary>
        public static void BurnText(TextAnnotationModel textModel, PDFPage page)
        {
            try
            {
                // Draw the Rectangle first, then the text
                BurnRectangle(textModel, page, false);

                using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                {
                    var p1 = TransformWindowsPoint(textModel.TransformedBottomLeft, matrix);
                    var p2 = TransformWindowsPoint(textModel.TransformedBottomRight, matrix);
                    var p3 = TransformWindowsPoint(textModel.TransformedTopLeft, matrix);
                    var p4 = TransformWindowsPoint(textModel.TransformedTopRight, matrix);

                    var strokeColor = ColorFromModelColor(textModel.TextColor);

                    // Enclosing box of the PDF-space corners; its width, or its height for text at
                    // 90 or 270 degrees, becomes the wrap width in BuildPDFText.
                    var rectBounds = new Rect(p3, p2);
                    rectBounds.Union(p4);
                    rectBounds.Union(p1);

                    var decoratedFontName = GetDecoratedFontName(textModel.FontFamilyName, textModel.IsBoldFont, textModel.IsItalicFont);

                    using (var text = BuildPDFText(textModel.Text, decoratedFontName, textModel.FontSize, strokeColor, rectBounds, textModel.TextAngle, page.DatalogicsPage))
                    {
                        page.DatalogicsPage.Content.AddElement(text);
                    }
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns a raster stamp: the stream is decoded with System.Drawing, re-encoded as PNG into
        /// a temporary file, and loaded as a PDFL image. The image is then translated to an anchor
        /// corner, rotated and scaled to fit the model's box. imageStream is read from its current
        /// position and is not disposed here.
        /// </summary>
        public static void BurnStamp(StampAnnotationModel stampModel, PDFPage page, Stream imageStream)
        {
            try
            {
                using (var image = Image.FromStream(imageStream))
                {
                    // Resolution correction for the final scale. Non-PNG images use dpi/72; PNGs
                    // use it only when the horizontal dpi has a fractional part, else 1.0. A 96
                    // dpi JPEG gives 96/72 ≈ 1.333, a 96 dpi PNG gives 1.0, a 95.99 dpi PNG gives
                    // about 1.333.
                    double rotationMultiplier = 1.0;
                    if (!image.RawFormat.Equals(ImageFormat.Png))
                    {
                        rotationMultiplier = image.HorizontalResolution / 72.0;
                    }
                    else if ((image.HorizontalResolution - (int)image.HorizontalResolution) > 0)
                    {
                        rotationMultiplier = (double)image.HorizontalResolution / 72;
                    }

                    // The temp file is opened with DeleteOnClose, so it is removed when this
                    // stream is disposed, after the PDFL image has been created and added.
                    using (FileStream fs = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.png), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose))
                    {
                        image.Save(fs, ImageFormat.Png);
                        // Rewound so the PDFL image reads the PNG from its first byte.
                        fs.Position = 0;

                        // The decoded bitmap is released before the PDF work starts.
                        image.Dispose();

                        using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                        using (var dlImage = new DLImage(fs))
                        {
                            var p1 = TransformWindowsPoint(stampModel.TransformedBottomLeft, matrix);
                            var p2 = TransformWindowsPoint(stampModel.TransformedBottomRight, matrix);
                            var p3 = TransformWindowsPoint(stampModel.TransformedTopLeft, matrix);
                            var p4 = TransformWindowsPoint(stampModel.TransformedTopRight, matrix);

                            // Default anchor is the bottom-left corner, used for 0 degrees and for
                            // any ImageRotation not exactly ±90, ±180 or ±270.
                            var xCoord = p1.X;
                            var yCoord = p1.Y;

                            // We need to change the transformation point based on what the segments transformation
                            // value to the page's transformation
                            if (Math.Abs(stampModel.ImageRotation) == 90)
                            {
                                // ±90 anchors at the bottom-right corner, ±180 at the top-right
                                // and ±270 at the top-left.
                                xCoord = p2.X;
                                yCoord = p2.Y;
                            }
                            else if (Math.Abs(stampModel.ImageRotation) == 180)
                            {
                                xCoord = p4.X;
                                yCoord = p4.Y;
                            }
                            else if (Math.Abs(stampModel.ImageRotation) == 270)
                            {
                                xCoord = p3.X;
                                yCoord = p3.Y;
                            }

                            // Page rotation is mapped the other way round: Rotate90 becomes 270
                            // and Rotate270 becomes 90, Rotate180 stays 180, and Rotate0 leaves 0.
                            // The value is subtracted in the rotate step below.
                            var pageRotation = 0.0;

                            if (page.DatalogicsPage.Rotation == DLPageRotation.Rotate90)
                            {
                                pageRotation = 270.0;
                            }
                            else if (page.DatalogicsPage.Rotation == DLPageRotation.Rotate180)
                            {
                                pageRotation = 180.0;
                            }
                            else if (page.DatalogicsPage.Rotation == DLPageRotation.Rotate270)
                            {
                                pageRotation = 90.0;
                            }

                            // Compute the size
                            var scaledWidth = GeometryMath.Distance(p3, p4);
                            // Width is the top edge length (top-left to top-right) and height the
                            // left edge length (top-left to bottom-left), both in PDF units.
                            var scaledHeight = GeometryMath.Distance(p3, p1);

                            // Invert width and height if the loaded image is going to get rotated 90 or 270...
                            if (Math.Abs(stampModel.ImageRotation) == 90 || Math.Abs(stampModel.ImageRotation) == 270)
                            {
                                // For quarter turns the image's own width runs along the box's
                                // left edge, so the two lengths swap.
                                scaledWidth = GeometryMath.Distance(p3, p1);
                                scaledHeight = GeometryMath.Distance(p3, p4);
                            }

                            // Compute scale factor
                            var xscale = scaledWidth / dlImage.Width;
                            // Scale turns the image's pixel dimensions into the box size: a
                            // 400×200 image going into a 200×100 box gives 0.5 on both axes. Each
                            // axis is then multiplied by rotationMultiplier.
                            var yscale = scaledHeight / dlImage.Height;

                            // Apply the stamp transforms
                            dlImage.Translate(xCoord, yCoord);
                            // Order is translate to the anchor, then rotate, then scale. The angle
                            // is the negated sum of the markup, page and image rotations; markup
                            // 10, page Rotate90 (mapped to 270) and image 90 give -370.
                            dlImage.Rotate(-stampModel.Rotation - pageRotation - stampModel.ImageRotation);
                            dlImage.Scale(xscale * rotationMultiplier, yscale * rotationMultiplier);

                            page.DatalogicsPage.Content.AddElement(dlImage);
                        }
                    }
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Delegates to a new PDFViewerMarkupBurnCloud instance per call; this wrapper adds only
        /// the log-and-rethrow handling for library exceptions.
        /// </summary>
        public static void BurnCloud(IMarkupModel cloudModel, PDFPage page)
        {
            try
            {
                var mpbc = new PDFViewerMarkupBurnCloud();

                mpbc.BurnCloud(cloudModel, page);
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns an ellipse inscribed in the model's four transformed corners as four cubic Bézier
        /// curves, stroked and/or filled depending on which colours are present. Because every
        /// control point blends a midpoint with a corner, a rotated box yields a rotated ellipse.
        /// </summary>
        public static void BurnEllipse(RectangleAnnotationModel rectangleModel, PDFPage page)
        {
            try
            {
                using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                using (var path = MakePath(ColorFromModelColor(rectangleModel.LineColor), ColorFromModelColor(rectangleModel.FillColor), rectangleModel.LineWidth))
                {
                    // Compute a series of 12 points that describe an Ellipse in PDF space.
                    var p1 = TransformWindowsPoint(rectangleModel.TransformedBottomLeft, matrix);
                    var p2 = TransformWindowsPoint(rectangleModel.TransformedBottomRight, matrix);
                    var p3 = TransformWindowsPoint(rectangleModel.TransformedTopLeft, matrix);
                    var p4 = TransformWindowsPoint(rectangleModel.TransformedTopRight, matrix);

                    // Set Drawing options
                    path.PaintOp = DLPathPaintOpFlags.None;
                    path.PaintOp |= (rectangleModel.LineColor.HasColor) ? DLPathPaintOpFlags.Stroke : 0; // use the LineColor to stroke the boundary
                    path.PaintOp |= (rectangleModel.FillColor.HasColor) ? DLPathPaintOpFlags.Fill : 0; // use the FillColor to fill the path

                    // Side midpoints are where the ellipse touches the box.
                    var topMid = GeometryMath.FindMidPoint(p3, p4);
                    var bottomMid = GeometryMath.FindMidPoint(p1, p2);
                    var leftMid = GeometryMath.FindMidPoint(p3, p1);
                    var rightMid = GeometryMath.FindMidPoint(p4, p2);

                    // Draw the ellipse
                    path.MoveTo(new DLPoint(leftMid.X, leftMid.Y));
                    // Curves run left, bottom, right, top and back to left, each bending toward
                    // the corner between its two midpoints. For a 100×100 box with leftMid (0,50)
                    // and corner p1 at (0,0), the first control point is 0.4477·(0,50) +
                    // 0.5523·(0,0) ≈ (0,22.4).
                    path.AddCurve(new DLPoint(invertedKappa * leftMid.X + kappa * p1.X, invertedKappa * leftMid.Y + kappa * p1.Y),
                                  new DLPoint(invertedKappa * bottomMid.X + kappa * p1.X, invertedKappa * bottomMid.Y + kappa * p1.Y),
                                  new DLPoint(bottomMid.X, bottomMid.Y));
                    path.AddCurve(new DLPoint(invertedKappa * bottomMid.X + kappa * p2.X, invertedKappa * bottomMid.Y + kappa * p2.Y),
                                  new DLPoint(invertedKappa * rightMid.X + kappa * p2.X, invertedKappa * rightMid.Y + kappa * p2.Y),
                                  new DLPoint(rightMid.X, rightMid.Y));
                    path.AddCurve(new DLPoint(invertedKappa * rightMid.X + kappa * p4.X, invertedKappa * rightMid.Y + kappa * p4.Y),
                                  new DLPoint(invertedKappa * topMid.X + kappa * p4.X, invertedKappa * topMid.Y + kappa * p4.Y),
                                  new DLPoint(topMid.X, topMid.Y));
                    path.AddCurve(new DLPoint(invertedKappa * topMid.X + kappa * p3.X, invertedKappa * topMid.Y + kappa * p3.Y),
                                  new DLPoint(invertedKappa * leftMid.X + kappa * p3.X, invertedKappa * leftMid.Y + kappa * p3.Y),
                                  new DLPoint(leftMid.X, leftMid.Y));

                    // The last curve already ends at leftMid, so ClosePath adds no visible edge
                    // and only closes the subpath.
                    path.ClosePath();

                    page.DatalogicsPage.Content.AddElement(path);
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns an open polyline, or a closed polygon or cloud outline, by handing a fresh path to
        /// AddPolylineToPath, which adds it to the page itself. hasTransparency applies the line
        /// colour's opacity to the stroke.
        /// </summary>
        public static void BurnPolyLine(PolyAnnotationModel polylineModel, PDFPage page, bool hasTransparency)
        {
            try
            {
                var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage);

                using (var path = new DLPath())
                {
                    AddPolylineToPath(page.DatalogicsPage, path, polylineModel, matrix, hasTransparency);
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Burns the closed outline of an area measurement without transparency, then its
        /// measurement text centred on the model's text origin.
        /// </summary>
        public static void BurnAreaMeasurement(PolyMeasureAnnotationModel polylineModel, PDFPage page)
        {
            try
            {
                using (var matrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                using (var path = new DLPath())
                {
                    AddPolylineToPath(page.DatalogicsPage, path, polylineModel, matrix, false);
                    AddText(polylineModel, page.DatalogicsPage, GetTextInsertionPointForAreaMeasurement(polylineModel, matrix));
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Adds a note as a PDF comment through PDFPage.AddComment instead of drawing into the
        /// content. Only the anchor location is converted to PDF space; ImageSize and ImageDPI pass
        /// through as given. Library exceptions are not caught or logged here.
        /// </summary>
        public static void BurnNote(NoteAnnotationModel noteModel, PDFPage page, string commentText)
        {
            using (var pixelToPDFMatrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
            {
                PDFComment comment = new PDFComment();
                comment.PageNumber = page.PageNumber;
                comment.Text = commentText;

                Point location = TransformWindowsPoint(noteModel.TransformedLocation, pixelToPDFMatrix);
                page.AddComment(comment, location, noteModel.ImageSize, noteModel.ImageDPI);
            }
        }

        /// <summary>
        /// Burns a dimension line: the measured line between the two height points with arrowheads,
        /// two extension lines from the measured points out to the height points, and the
        /// measurement text aligned with the line. Nothing is drawn when both ending styles are
        /// None.
        /// </summary>
        public static void BurnMeasurementLine(LineMeasureAnnotationModel lineMeasureModel, PDFPage page)
        {
            try
            {
                if (lineMeasureModel.LineStartStyle != LineEndingStyle.None || lineMeasureModel.LineEndStyle != LineEndingStyle.None)
                {
                    using (var pixelToPDFMatrix = GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
                    {
                        // Measured text size, shared by the fit test and the text placement below.
                        FontSerialization.FormattedTextInfo textInfo = FontSerialization.GetFormattedTextInfo(lineMeasureModel);

                        //To calculate if the text doesn't fit between the two arrows
                        bool textExceedsWidth = lineMeasureModel.DoesTextExceedWidth(20, textInfo.Width, lineMeasureModel.TransformedStartHeightPoint, lineMeasureModel.TransformedEndHeightPoint);

                        // Measurement arrow
                        if (!textExceedsWidth)
                        {
                            using (var mainLinePath = MakePath(ColorFromModelColor(lineMeasureModel.LineColor), null, lineMeasureModel.LineWidth))
                            {
                                AddLineToPath(mainLinePath, lineMeasureModel.TransformedStartHeightPoint, lineMeasureModel.TransformedEndHeightPoint,
                                    pixelToPDFMatrix);
                                page.DatalogicsPage.Content.AddElement(mainLinePath);
                            }
                        }

                        // textExceedsWidth is passed on as areArrowsInverted, so when the text is
                        // too wide the main line is left out and both heads flip and gain tails.
                        AddArrowheads(lineMeasureModel, lineMeasureModel.TransformedStartHeightPoint, lineMeasureModel.TransformedEndHeightPoint, page,
                            pixelToPDFMatrix, textExceedsWidth);

                        // Start height line
                        using (var startHeightLine = MakePath(ColorFromModelColor(lineMeasureModel.LineColor), null, lineMeasureModel.LineWidth))
                        {
                            // Extension line from the measured start point out to the dimension
                            // line.
                            AddLineToPath(startHeightLine, lineMeasureModel.TransformedStartPoint, lineMeasureModel.TransformedStartHeightPoint, pixelToPDFMatrix);
                            page.DatalogicsPage.Content.AddElement(startHeightLine);
                        }

                        // End height line
                        using (var endHeightLine = MakePath(ColorFromModelColor(lineMeasureModel.LineColor), null, lineMeasureModel.LineWidth))
                        {
                            // Matching extension line at the end side.
                            AddLineToPath(endHeightLine, lineMeasureModel.TransformedEndPoint, lineMeasureModel.TransformedEndHeightPoint, pixelToPDFMatrix);
                            page.DatalogicsPage.Content.AddElement(endHeightLine);
                        }

                        // Text position and angle both derive from the height points, so the label
                        // follows the dimension line.
                        AddText(lineMeasureModel, page.DatalogicsPage,
                            GetTextInsertionPointForLineMeasurement(lineMeasureModel, pixelToPDFMatrix, textInfo),
                            GetTextAngleForLineMeasurement(lineMeasureModel, pixelToPDFMatrix, page.DatalogicsPage));
                    }
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        #region Transformation Members

        /// <summary>
        /// Converts only the top-left and bottom-right corners and rebuilds a Rect from them. The
        /// Rect(Point, Point) constructor orders the coordinates, so the y flip still yields a
        /// non-negative height. Under page rotation the other two corners are not considered.
        /// </summary>
        public static Rect TransformRect(Rect rect, DLMatrix matrix)
        {
            var firstPoint = new Point(rect.Left, rect.Top);
            var secondPoint = new Point(rect.Right, rect.Bottom);

            return new Rect(TransformWindowsPoint(firstPoint, matrix), TransformWindowsPoint(secondPoint, matrix));
        }

        /// <summary>
        /// Transform a Avalon.Media (.NET) Point
        /// </summary>
        /// <param name="point">.NET Avalon.Media Point</param>
        /// <param name="matrix"></param>
        /// <returns>.NET Avalon.Media Point</returns>
        public static Point TransformWindowsPoint(Point point, DLMatrix matrix)
        {
            // The H and V fields of the PDFL point become X and Y.
            var dlPoint = Transform(new DLPoint(point.X, point.Y), matrix);

            return new Point(dlPoint.H, dlPoint.V);
        }

        /// <summary>
        /// Overload for WPF points; wraps the coordinates and uses the matrix arithmetic below.
        /// </summary>
        private static DLPoint Transform(Point point, DLMatrix matrix)
        {
            var dlPoint = new DLPoint(point.X, point.Y);

            return Transform(dlPoint, matrix);
        }

        /// <summary>
        /// Applies the affine matrix by hand: H' = x·A + y·B + H and V' = x·C + y·D + V. With A=1,
        /// B=0, C=0, D=-1, H=0, V=792, pixel point (100, 50) becomes (100, 742).
        /// </summary>
        private static DLPoint Transform(DLPoint point, DLMatrix matrix)
        {
            try
            {
                var resultPoint = new DLPoint();

                var insideX = point.H;
                var insideY = point.V;

                resultPoint.H = (insideX * matrix.A) + (insideY * matrix.B) + matrix.H;
                resultPoint.V = (insideX * matrix.C) + (insideY * matrix.D) + matrix.V;

                return resultPoint;
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        #endregion

        #region Drawing Primitives

        /// <summary>
        /// Creates a path whose graphic state carries the given stroke colour, fill colour and
        /// width; a null colour leaves that colour as the state already had it. The edited state is
        /// assigned back to the path. Callers in this class dispose the returned path after adding
        /// it to the content.
        /// </summary>
        private static DLPath MakePath(DLColor lineColor, DLColor fillColor, double lineWidth)
        {
            try
            {
                var path = new DLPath();
                var graphicState = path.GraphicState;

                if (graphicState == null)
                {
                    graphicState = new DLGraphicState();
                }

                if (lineColor != null)
                {
                    graphicState.StrokeColor = lineColor;
                }

                if (fillColor != null)
                {
                    graphicState.FillColor = fillColor;
                }

                graphicState.Width = lineWidth;

                path.GraphicState = graphicState;

                return path;
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Appends one straight subpath from start to end after converting both pixel points. It
        /// overwrites PaintOp with Stroke only, so a path set up for fill loses its fill. ClosePath
        /// adds a return segment that retraces the same line.
        /// </summary>
        private static void AddLineToPath(DLPath path, Point start, Point end, DLMatrix matrix)
        {
            try
            {
                // Stroke the outline
                start = TransformWindowsPoint(start, matrix);
                end = TransformWindowsPoint(end, matrix);

                // Set Drawing options
                path.PaintOp = DLPathPaintOpFlags.Stroke; // line drawing

                // Draw the lines
                path.MoveTo(new DLPoint(start.X, start.Y));
                path.AddLine(new DLPoint(end.X, end.Y));

                path.ClosePath();
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Appends a triangular arrowhead with its tip at start and its base symmetric about the
        /// start–end line, plus a tail when areArrowsInverted. The triangle is built in pixel space
        /// by rotating a point on the line about start by +20 and -20 degrees, and only then
        /// converted to PDF space.
        /// </summary>
        private static void AddArrowheadToPath(DLPath path, Point start, Point end, DLMatrix matrix, bool areArrowsInverted = false)
        {
            try
            {
                Point tickMidPoint;
                // Inverted arrows use the distance with the opposite sign, so the triangle opens
                // on the other side of start.
                if (areArrowsInverted)
                {
                    tickMidPoint = GeometryMath.FindPointOnLineAtDistanceFromP1(start, end, -20);
                }
                else
                {
                    tickMidPoint = GeometryMath.FindPointOnLineAtDistanceFromP1(start, end, 20);
                }

                Point firstSegment = PointTransformations.Rotate(tickMidPoint, start, 20);
                Point secondSegment = PointTransformations.Rotate(tickMidPoint, start, -20);

                // fill the triangle
                path.PaintOp = DLPathPaintOpFlags.Stroke | DLPathPaintOpFlags.Fill; // fill and stroke

                // Transform them
                var transformedStart = TransformWindowsPoint(start, matrix);
                var transformedEnd = TransformWindowsPoint(end, matrix);
                secondSegment = TransformWindowsPoint(secondSegment, matrix);
                firstSegment = TransformWindowsPoint(firstSegment, matrix);

                // Draw the arrow
                path.MoveTo(new DLPoint(transformedStart.X, transformedStart.Y));
                path.AddLine(new DLPoint(secondSegment.X, secondSegment.Y));
                path.AddLine(new DLPoint(firstSegment.X, firstSegment.Y));
                path.ClosePath();

                // The tail is measured on the already converted points, so its span between
                // distances -60 and -20 from start is in PDF units and is 40 units long.
                if (areArrowsInverted)
                {
                    // Draw a short tail behind the outward pointing arrow
                    var tailStart = GeometryMath.FindPointOnLineAtDistanceFromP1(transformedStart, transformedEnd, -60);
                    var tailEnd = GeometryMath.FindPointOnLineAtDistanceFromP1(transformedStart, transformedEnd, -20);

                    path.MoveTo(new DLPoint(tailStart.X, tailStart.Y));
                    path.AddLine(new DLPoint(tailEnd.X, tailEnd.Y));
                    path.ClosePath();
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Configures the path from the model's colours and width, traces the model's transformed
        /// points in order, and adds the path to the page content itself. With no points the path
        /// is configured but never added, so nothing is burned.
        /// </summary>
        private static void AddPolylineToPath(DLPage page, DLPath path, PolyAnnotationModel polylineModel, DLMatrix matrix, bool hasTransparency)
        {
            var graphicState = path.GraphicState;

            if (graphicState == null)
            {
                graphicState = new DLGraphicState();
            }

            // Both colours are always set; whether fill is painted is decided by PaintOp below.
            graphicState.StrokeColor = ColorFromModelColor(polylineModel.LineColor);
            graphicState.FillColor = ColorFromModelColor(polylineModel.FillColor);
            graphicState.Width = polylineModel.LineWidth;

            if (hasTransparency)
            {
                if (graphicState.ExtendedGraphicState == null)
                {
                    graphicState.ExtendedGraphicState = new DLExtendedGraphicState();
                }

                // Polyline doesn't have a fill color, so only specify the opacity for the line color
                graphicState.ExtendedGraphicState.OpacityForStroking = polylineModel.LineColor.Opacity;

                // Screen blend is used only for a partially transparent line colour.
                if (polylineModel.LineColor.OpacityIsPartial)
                {
                    graphicState.ExtendedGraphicState.BlendMode = DLBlendMode.Screen;
                }
            }

            path.GraphicState = graphicState;
            path.PaintOp = DLPathPaintOpFlags.None;
            path.PaintOp |= DLPathPaintOpFlags.Stroke; // use the LineColor to stroke the boundary

            // Fill is added only when Type is Polygon or Cloud and a fill colour exists; any other
            // Type is stroke only.
            if (polylineModel.Type == MarkupType.Polygon || polylineModel.Type == MarkupType.Cloud)
            {
                path.PaintOp |= (polylineModel.FillColor.HasColor) ? DLPathPaintOpFlags.Fill : 0; // use the FillColor to fill the path
            }

            if (polylineModel.TransformedPointCount() > 0)
            {
                var currentPoint = TransformWindowsPoint(polylineModel.GetTransformedPoint(0), matrix);

                path.MoveTo(new DLPoint(currentPoint.X, currentPoint.Y));

                // Closed shapes are closed here so the stroke also draws the last-to-first edge.
                for (var i = 1; i < polylineModel.TransformedPointCount(); i++)
                {
                    currentPoint = TransformWindowsPoint(polylineModel.GetTransformedPoint(i), matrix);

                    path.AddLine(new DLPoint(currentPoint.X, currentPoint.Y));
                }

                // Area measurement models are closed through the type check even when their Type
                // is neither Polygon nor Cloud.
                if (polylineModel.Type == MarkupType.Polygon || polylineModel.Type == MarkupType.Cloud || polylineModel is PolyMeasureAnnotationModel)
                {
                    path.ClosePath();
                }

                page.Content.AddElement(path);
            }
        }
        #endregion

        #region DLMatrix Members

        /// <summary>
        /// This will create a DLMatrix that transforms incoming points from Pixel Space to PDF Space
        /// </summary>
        /// <param name="pageNum">page number where point was picked</param>
        /// <param name="page">Datalogics page that matches pageNum</param>
        /// <returns></returns>
        public static DLMatrix GetPagePixelToPagePdfMatrix(int pageNum, DLPage page)
        {
            try
            {
                var matrix = new DLMatrix();

                // X Transformation
                var scaleX = 1.0;
                var rotatedScaleX = 1.0;

                // Y Transformation
                var scaleY = 1.0;
                var rotatedScaleY = 1.0;

                // Custom scale factor applied here, currently set to 1.0 (no scaling)
                var scaleFactorX = 1.0;
                var scaleFactorY = 1.0;

                // All four scale values are 1.0, so each case's Scale step only negates y.
                rotatedScaleX = scaleX * scaleFactorX;
                rotatedScaleY = scaleY * scaleFactorY;

                // Each case translates to a different crop-box corner: Left/URy for Rotate0,
                // Left/Bottom for Rotate90, URx/Bottom for Rotate180, URx/URy for Rotate270. The
                // cases also rotate by the page angle before the y flip. A rotation value outside
                // these four cases leaves the identity matrix.
                switch (page.Rotation)
                {
                    case DLPageRotation.Rotate0:
                        {
                            matrix = matrix.Translate(page.CropBox.Left, page.CropBox.URy);
                            matrix = matrix.Scale(1.0 / rotatedScaleX, -1.0 / rotatedScaleY);
                        }

                        break;
                    case DLPageRotation.Rotate90:
                        {
                            matrix = matrix.Translate(page.CropBox.Left, page.CropBox.Bottom);
                            matrix = matrix.Rotate(90);
                            matrix = matrix.Scale(1.0 / rotatedScaleX, -1.0 / rotatedScaleY);
                        }

                        break;
                    case DLPageRotation.Rotate180:
                        {
                            matrix = matrix.Translate(page.CropBox.URx, page.CropBox.Bottom);
                            matrix = matrix.Rotate(180);
                            matrix = matrix.Scale(1.0 / rotatedScaleX, -1.0 / rotatedScaleY);
                        }

                        break;
                    case DLPageRotation.Rotate270:
                        {
                            matrix = matrix.Translate(page.CropBox.URx, page.CropBox.URy);
                            matrix = matrix.Rotate(270);
                            matrix = matrix.Scale(1.0 / rotatedScaleX, -1.0 / rotatedScaleY);
                        }

                        break;
                }

                return matrix;
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }
        #endregion

        #region Color Members

        /// <summary>
        /// Scales 0–255 channel values to PDFL's 0–1 range; R=255, G=128, B=0 becomes (1.0, 0.502,
        /// 0.0). Opacity is not carried into the colour; transparency is set separately through the
        /// extended graphic state.
        /// </summary>
        public static Datalogics.PDFL.Color ColorFromModelColor(PDFModelColor modelColor)
        {
            try
            {
                return new Datalogics.PDFL.Color(modelColor.R / 255.0, modelColor.G / 255.0, modelColor.B / 255.0);
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }
        #endregion

        #region Text Members

        /// <summary>
        /// Calculates what the size, width of the text is printed using a given font
        /// </summary>
        /// <param name="text">Text to measure</param>
        /// <param name="f">Font</param>
        /// <param name="ts">Text state</param>
        /// <returns>Width of text printed using font</returns>
        private static double GetTextExtent(string text, DLFont f, DLTextState ts)
        {
            try
            {
                // Advance of a throwaway text run built with an identity matrix, so the result
                // depends only on the text, the font and the text state's size.
                double w = 0.0;
                using (var graphicState = new DLGraphicState())
                using (var matrix = new DLMatrix())
                using (var scaledMatrix = matrix.Scale(1.0, 1.0))
                using (var textRun = new DLTextRun(text, f, graphicState, ts, scaledMatrix))
                {
                    w = textRun.Advance;
                }

                return w;
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Breaks each newline-separated line greedily at spaces so every piece measures no wider
        /// than maxWidth, trimming each piece. When a line's first word alone is too wide, the rest
        /// of that line is emitted unbroken. Pieces are joined with AppendLine and the result is
        /// trimmed, so leading and trailing blank lines vanish.
        /// </summary>
        internal static string GetWordWrappedText(string text, DLFont f, DLTextState ts, double maxWidth)
        {
            try
            {
                var wrappedText = new System.Text.StringBuilder();
                var lines = text.Split('\n');

                foreach (var line in lines)
                {
                    var currentLine = line.Trim();

                    do
                    {
                        if (GetTextExtent(currentLine, f, ts) <= maxWidth)
                        {
                            wrappedText.AppendLine(currentLine);

                            break;
                        }

                        var rollingLine = string.Copy(currentLine);
                        // Drops the last word repeatedly until the prefix fits; index stays a
                        // valid cut position in currentLine because currentLine was already
                        // trimmed at its start.
                        var index = rollingLine.LastIndexOf(' ');

                        while (index > 0)
                        {
                            rollingLine = rollingLine.Substring(0, index).Trim();

                            if (GetTextExtent(rollingLine, f, ts) <= maxWidth)
                            {
                                break;
                            }

                            index = rollingLine.LastIndexOf(' ');
                        }

                        // index of 0 or less means no space-bounded prefix fitted, or there was no
                        // space at all, so the line is kept whole rather than split inside a word.
                        if (index <= 0)
                        {
                            wrappedText.AppendLine(currentLine);

                            break;
                        }

                        // Example with maxWidth fitting only "aa bb": "aa bb cc" cuts at index 5,
                        // emits "aa bb" and continues with "cc".
                        wrappedText.AppendLine(rollingLine);

                        currentLine = currentLine.Substring(index).Trim();
                    } while (true);
                }

                return wrappedText.ToString().Trim();
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Builds a PDFL text object for a box. It folds the page rotation into the angle, picks a
        /// start corner inset into rectBounds, wraps to the box width, and adds one text run per
        /// line, stepping each line by fontSize. Null or empty text returns an empty text object;
        /// the caller disposes the result.
        /// </summary>
        private static DLText BuildPDFText(string text, string fontName, double fontSize, DLColor fontColor, Rect rectBounds, double textAngle, DLPage page, bool transform = true)
        {
            try
            {
                var convertedText = new DLText();

                if (!string.IsNullOrEmpty(text))
                {
                    // Embedded and Subset ask the library to embed only the glyphs used.
                    var currentFont = new DLFont(fontName, DLFontCreateFlags.Embedded | DLFontCreateFlags.Subset);

                    using (var currentGraphicState = new DLGraphicState())
                    using (var textState = new DLTextState())
                    {
                        textState.FontSize = fontSize;

                        var transX = 0.0;
                        var transY = 0.0;


                        // Integer value of the page rotation enum, added to the text angle so the
                        // text is oriented relative to the rotated page.
                        var pageRotation = (int)page.Rotation;

                        // Transpose the Text angle to be relative to the upright.
                        textAngle = GeometryMath.NormalizeAngle(textAngle + pageRotation);

                        // The page has already been rotated, so nothing to be transposed
                        pageRotation = 0;

                        // Feed the rect in clockwise from the top left corner
                        rectBounds = NormalizeRect(rectBounds);

                        // Wrap width follows the reading direction: the box height for vertical
                        // text, otherwise its width.
                        double textPrintWidth = ((textAngle == 90.0 || textAngle == 270.0) ? rectBounds.Height : rectBounds.Width);

                        double textCoordinateX = 0.0;
                        double textCoordinateY = 0.0;

                        if (transform)
                        {
                            //We're going to add a buffer of 5 pts.
                            switch ((int)textAngle)
                            {
                                // rectBounds holds PDF-space points, so Bottom is the larger y,
                                // the upper edge on the page. At 0 degrees the first baseline sits
                                // fontSize+3 below it and 5 right of Left; with Left 100, Bottom
                                // 500 and fontSize 12 the start is (105, 485).
                                case 0:
                                    textCoordinateX = rectBounds.Left + 5;
                                    textCoordinateY = rectBounds.Bottom - fontSize - 3; //3 is a small buffer.
                                    break;
                                // 90, 180 and 270 put the start at the matching corner of the box,
                                // turned a quarter each time; any other angle leaves the start at
                                // (0,0).
                                case 90:
                                    textCoordinateX = rectBounds.Left + fontSize + 3; //3 is a small buffer.
                                    textCoordinateY = rectBounds.Top + 5;
                                    break;
                                case 180:
                                    textCoordinateX = rectBounds.Right - 5;
                                    textCoordinateY = rectBounds.Top + fontSize + 3; //3 is a small buffer.
                                    break;
                                case 270:
                                    textCoordinateX = rectBounds.Right - fontSize - 3; //3 is a small buffer.
                                    textCoordinateY = rectBounds.Bottom - 5;
                                    break;
                            }
                        }
                        else
                        {
                            // Without transform the text starts at the origin and is not rotated,
                            // though wrapping still uses the width chosen above.
                            textAngle = 0;
                        }

                        // Add Word Wrap
                        if (textPrintWidth > 0)
                        {
                            // Skipped for a zero-size box, which leaves the original line breaks.
                            text = PDFViewerMarkupBurn.GetWordWrappedText(text, currentFont, textState, textPrintWidth);
                        }

                        // Splitting on '\n' and trimming each line also removes the carriage
                        // return that AppendLine's newline leaves.
                        var textLines = text.Split('\n');

                        foreach (var line in textLines)
                        {
                            var currentLine = line.Trim();
                            currentGraphicState.FillColor = fontColor;

                            // Each run's matrix translates to the line start minus the accumulated
                            // offset, scales by fontSize and rotates by the text angle. The run
                            // gets a fresh default text state, so its size comes from the matrix
                            // scale; textState above served only for wrap measurement.
                            using (var mx = new DLMatrix().Translate(textCoordinateX - transX, textCoordinateY - transY).Scale(fontSize, fontSize).Rotate((double)pageRotation + textAngle))
                            using (var tr = new DLTextRun(currentLine, currentFont, currentGraphicState, new DLTextState(), mx))
                            {
                                convertedText.AddRun(tr);
                            }

                            // Set the y offset for the next line in the buffer
                            switch ((int)textAngle)
                            {
                                // Offsets are subtracted from the start, so at 0 degrees each line
                                // moves fontSize down in PDF space; the other angles step along
                                // their rotated line direction.
                                case 0:
                                    transY += fontSize;
                                    break;
                                case 90:
                                    transX -= fontSize;
                                    break;
                                case 180:
                                    transY -= fontSize;
                                    break;
                                case 270:
                                    transX += fontSize;
                                    break;
                            }
                        }
                    }
                }

                return convertedText;
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Maps a base PostScript family name plus bold/italic flags to the variant font name for
        /// six known families. Any other name, or no style flag, returns fontName unchanged.
        /// </summary>
        private static string GetDecoratedFontName(string fontName, bool isBold, bool isItalics)
        {
            var decoratedFontName = fontName;

            if (isBold || isItalics)
            {
                switch (fontName)
                {
                    case "ArialMT":
                        if (isBold && isItalics)
                        {
                            decoratedFontName = "ArialBoldItalicMT";
                        }
                        else if (isBold)
                        {
                            decoratedFontName = "Arial-BoldMT";
                        }
                        else
                        {
                            decoratedFontName = "Arial-ItalicMT";
                        }

                        break;
                    case "Calibri":
                        if (isBold && isItalics)
                        {
                            decoratedFontName = "Calibri-BoldItalic";
                        }
                        else if (isBold)
                        {
                            decoratedFontName = "Calibri-Bold";
                        }
                        else
                        {
                            decoratedFontName = "Calibri-Italic";
                        }

                        break;
                    case "Cambria":
                        if (isBold && isItalics)
                        {
                            decoratedFontName = "Cambria-BoldItalic";
                        }
                        else if (isBold)
                        {
                            decoratedFontName = "Cambria-Bold";
                        }
                        else
                        {
                            decoratedFontName = "Cambria-Italic";
                        }

                        break;
                    case "CourierNewPSMT":
                        if (isBold && isItalics)
                        {
                            decoratedFontName = "CourierNewPS-BoldItalic";
                        }
                        else if (isBold)
                        {
                            decoratedFontName = "CourierNewPS-Bold";
                        }
                        else
                        {
                            decoratedFontName = "CourierNewPS-Italic";
                        }

                        break;
                    case "TimesNewRomanPSMT":
                        if (isBold && isItalics)
                        {
                            decoratedFontName = "TimesNewRomanPS-BoldItalic";
                        }
                        else if (isBold)
                        {
                            decoratedFontName = "TimesNewRomanPS-Bold";
                        }
                        else
                        {
                            decoratedFontName = "TimesNewRomanPS-Italic";
                        }

                        break;
                    case "Verdana":
                        if (isBold && isItalics)
                        {
                            decoratedFontName = "Verdana-BoldItalic";
                        }
                        else if (isBold)
                        {
                            decoratedFontName = "Verdana-Bold";
                        }
                        else
                        {
                            decoratedFontName = "Verdana-Italic";
                        }

                        break;
                }
            }

            return decoratedFontName;
        }

        /// <summary>
        /// Rebuilds the rect from the smaller of its left/right and top/bottom coordinates, keeping
        /// the same width and height.
        /// </summary>
        private static Rect NormalizeRect(Rect rect)
        {
            return new Rect(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom), rect.Width, rect.Height);
        }
        #endregion

        #region PDFViewerMarkupBurn Member

        /// <summary>
        /// Adds one solid arrowhead per end whose style is Arrow or OpenArrow, with both styles
        /// drawn the same way. The start head is aimed from startPoint toward endPoint and the end
        /// head the reverse; other styles get no head. areArrowsInverted flips both heads and adds
        /// tails.
        /// </summary>
        private static void AddArrowheads(LineAnnotationModel model, Point startPoint, Point endPoint, PDFPage page, DLMatrix matrix, bool areArrowsInverted = false)
        {
            if (model.LineStartStyle == LineEndingStyle.Arrow || model.LineStartStyle == LineEndingStyle.OpenArrow)
            {
                // burn in arrowheads
                using (var directionArrowPath = MakePath(ColorFromModelColor(model.LineColor), ColorFromModelColor(model.LineColor), model.LineWidth))
                {
                    AddArrowheadToPath(directionArrowPath, startPoint, endPoint, matrix, areArrowsInverted);

                    page.DatalogicsPage.Content.AddElement(directionArrowPath);
                }
            }

            if (model.LineEndStyle == LineEndingStyle.Arrow || model.LineEndStyle == LineEndingStyle.OpenArrow)
            {
                // burn in arrowheads
                using (var directionArrowPath = MakePath(ColorFromModelColor(model.LineColor), ColorFromModelColor(model.LineColor), model.LineWidth))
                {
                    AddArrowheadToPath(directionArrowPath, endPoint, startPoint, matrix, areArrowsInverted);

                    page.DatalogicsPage.Content.AddElement(directionArrowPath);
                }
            }
        }

        /// <summary>
        /// Burns the model's trimmed text as a single unwrapped run at point, scaled by the font
        /// size, then rotates the whole text by page rotation plus textRotation, normalised. Empty
        /// or null text adds nothing.
        /// </summary>
        private static void AddText(ITextModel textModel, DLPage page, Point point, double textRotation = 0)
        {
            try
            {
                if (!string.IsNullOrEmpty(textModel.Text))
                {
                    using (var txt = new DLText())
                    using (var ts = new DLTextState())
                    using (var gs = new DLGraphicState())
                    {
                        DLFont font = new DLFont(GetDecoratedFontName(textModel.FontFamilyName, textModel.IsBoldFont, textModel.IsItalicFont), DLFontCreateFlags.Embedded | DLFontCreateFlags.Subset);

                        ts.FontSize = textModel.FontSize;
                        gs.FillColor = ColorFromModelColor(textModel.TextColor);

                        using (DLMatrix m = new DLMatrix().Translate(point.X, point.Y).Scale(textModel.FontSize, textModel.FontSize))
                        using (DLTextRun tr = new DLTextRun(textModel.Text.Trim(), font, gs, new DLTextState(), m))
                        {
                            txt.AddRun(tr);
                        }

                        txt.Rotate(GeometryMath.NormalizeAngle((int)page.Rotation + textRotation));

                        page.Content.AddElement(txt);
                    }
                }
            }
            catch (DLLibraryException ex)
            {
                DiagnosticsLogger.WriteErrorMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Returns the PDF-space start point that centres the measured text on the model's text
        /// origin, worked out in pixel space. TransformedTextOrigin is a Point struct, so adjusting
        /// the local copy leaves the model unchanged.
        /// </summary>
        private static Point GetTextInsertionPointForAreaMeasurement(PolyMeasureAnnotationModel polylineModel, DLMatrix matrix)
        {
            Point textOrigin = polylineModel.TransformedTextOrigin;
            FontSerialization.FormattedTextInfo textInfo = FontSerialization.GetFormattedTextInfo(polylineModel);
            textOrigin.X -= textInfo.Width / 2;

            double textHeight = textInfo.Height;
            double textLineOffset = textHeight - textInfo.Baseline;
            // Shifts by baseline minus half the height: with height 20 and baseline 16, Y grows by
            // 10 - 4 = 6, putting the baseline 6 below the origin so the text's middle sits on it.
            textOrigin.Y += (textHeight / 2) - textLineOffset;

            return TransformWindowsPoint(textOrigin, matrix);
        }

        /// <summary>
        /// Places the label beside the midpoint of the dimension line. It first shifts back along
        /// the line by half the text width plus 1.875, then sideways by the height-based margin
        /// plus 1.125, all in pixel space before converting. A negative model Height puts the label
        /// on the opposite side.
        /// </summary>
        private static Point GetTextInsertionPointForLineMeasurement(LineMeasureAnnotationModel lineMeasureModel, DLMatrix matrix, FontSerialization.FormattedTextInfo textInfo)
        {
            double yOffset = textInfo.Height;
            if (lineMeasureModel.Height < 0)
                yOffset = -yOffset;

            Point pointOnLine = GeometryMath.FindMidPoint(lineMeasureModel.TransformedStartHeightPoint, lineMeasureModel.TransformedEndHeightPoint);
            var pointToRotateOn = new Point(pointOnLine.X, pointOnLine.Y);
            var stationLineAngle = GeometryMath.GetRotationAngle(lineMeasureModel.TransformedEndPoint, lineMeasureModel.TransformedStartPoint);

            // Add Left/Right margin
            double xMargin = (textInfo.Width / 2) + 1.875;
            // Text width 80 gives xMargin 41.875.
            var pValueMoved = PointTransformations.MovePoint(pointToRotateOn, -xMargin, stationLineAngle); //move it out to the left/right

            double rotateDegrees = GeometryMath.NormalizeAngle(stationLineAngle + 90);

            // Add Above/Below margin
            double yMargin = yOffset + (textInfo.Height / 2) - textInfo.Baseline; //move it up/down the text height
            // With height 20, baseline 16 and a positive Height the margin is 20 + 10 - 16 + 1.125
            // = 15.125 pixel units.
            yMargin += 1.125;

            return TransformWindowsPoint(PointTransformations.MovePoint(pValueMoved, -yMargin, rotateDegrees), matrix);
        }

        /// <summary>
        /// Angle of the dimension line measured on its PDF-space points, then adjusted by the page
        /// rotation and normalised, so the label AddText draws runs along the line.
        /// </summary>
        private static double GetTextAngleForLineMeasurement(LineMeasureAnnotationModel lineMeasureModel, DLMatrix matrix, DLPage page)
        {
            var translatedStartPoint = TransformWindowsPoint(lineMeasureModel.TransformedStartHeightPoint, matrix);
            var translatedEndPoint = TransformWindowsPoint(lineMeasureModel.TransformedEndHeightPoint, matrix);

            double rotationAngle = GeometryMath.GetRotationAngle(translatedStartPoint, translatedEndPoint);
            if (page.Rotation == DLPageRotation.Rotate0)
            {
                rotationAngle += 180; // It's upside down, so rotate 180.  
            }
            return GeometryMath.NormalizeAngle(rotationAngle + (int)page.Rotation);
        }

        #endregion
    }
}
