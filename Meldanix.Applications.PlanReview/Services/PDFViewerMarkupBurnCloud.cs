using System;
using System.Collections.Generic;
using Meldanix.Common.Core.PlanReview.PDFViewer.Models;
using Meldanix.PDF;
using DLGraphicState = Datalogics.PDFL.GraphicState;
using DLPath = Datalogics.PDFL.Path;
using DLPathPaintOpFlags = Datalogics.PDFL.PathPaintOpFlags;
using DLPoint = Datalogics.PDFL.Point;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;

namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// Burns a cloud markup: the closed outline of a polygon or box drawn as a run of half-circle
    /// scallops bulging outward, stroked with the line colour and filled when a fill colour is set.
    /// </summary>
    public class PDFViewerMarkupBurnCloud
    {
        /// <summary>
        /// The chord of one scallop in pixels, the size of the arrowheads PDFViewerMarkupBurn draws.
        /// </summary>
        private const double ScallopLength = 20;

        public void BurnCloud(IMarkupModel cloudModel, PDFPage page)
        {
            var points = new List<Point>();
            if (cloudModel is RectangleAnnotationModel rectangleModel)
            {
                points.AddRange(new[] { rectangleModel.TransformedTopLeft, rectangleModel.TransformedTopRight, rectangleModel.TransformedBottomRight, rectangleModel.TransformedBottomLeft });
            }
            else if (cloudModel is PolyAnnotationModel polyModel)
            {
                for (var i = 0; i < polyModel.TransformedPointCount(); i++)
                {
                    points.Add(polyModel.GetTransformedPoint(i));
                }
            }

            if (points.Count < 2)
            {
                return;
            }

            // The sign of the shoelace sum gives the winding, and with it which side of each edge
            // is outside.
            var area = 0.0;
            for (var i = 0; i < points.Count; i++)
            {
                var next = points[(i + 1) % points.Count];
                area += (points[i].X * next.Y) - (next.X * points[i].Y);
            }

            var outside = area > 0 ? 1.0 : -1.0;

            using (var matrix = PDFViewerMarkupBurn.GetPagePixelToPagePdfMatrix(page.PageNumber, page.DatalogicsPage))
            using (var path = new DLPath())
            {
                var graphicState = path.GraphicState ?? new DLGraphicState();
                graphicState.StrokeColor = PDFViewerMarkupBurn.ColorFromModelColor(cloudModel.LineColor);
                graphicState.FillColor = PDFViewerMarkupBurn.ColorFromModelColor(cloudModel.FillColor);
                graphicState.Width = cloudModel.LineWidth;
                path.GraphicState = graphicState;
                path.PaintOp = DLPathPaintOpFlags.Stroke | (cloudModel.FillColor.HasColor ? DLPathPaintOpFlags.Fill : 0);

                var start = PDFViewerMarkupBurn.TransformWindowsPoint(points[0], matrix);
                path.MoveTo(new DLPoint(start.X, start.Y));

                for (var i = 0; i < points.Count; i++)
                {
                    var from = points[i];
                    var edge = points[(i + 1) % points.Count] - from;
                    var count = Math.Max(1, (int)Math.Round(edge.Length / ScallopLength));
                    var step = edge / count;

                    // One cubic with both control points 4/3 of the radius out from the chord ends
                    // draws a half circle over the chord.
                    var bulge = new Vector(edge.Y, -edge.X);
                    if (bulge.Length == 0)
                    {
                        continue;
                    }

                    bulge.Normalize();
                    bulge *= outside * (step.Length / 2) * 4.0 / 3.0;

                    for (var k = 0; k < count; k++)
                    {
                        var chordStart = from + (step * k);
                        var chordEnd = chordStart + step;
                        var control1 = PDFViewerMarkupBurn.TransformWindowsPoint(chordStart + bulge, matrix);
                        var control2 = PDFViewerMarkupBurn.TransformWindowsPoint(chordEnd + bulge, matrix);
                        var end = PDFViewerMarkupBurn.TransformWindowsPoint(chordEnd, matrix);

                        path.AddCurve(new DLPoint(control1.X, control1.Y), new DLPoint(control2.X, control2.Y), new DLPoint(end.X, end.Y));
                    }
                }

                path.ClosePath();
                page.DatalogicsPage.Content.AddElement(path);
            }
        }
    }
}
