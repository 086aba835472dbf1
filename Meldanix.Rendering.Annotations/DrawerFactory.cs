/*
 * Maps an annotation type to a new drawer, with one set for raster images and a parallel set for
 * PDF pages. Each call creates a fresh instance. Types without a case return null, and both
 * canvases then draw nothing for the shape and use an offset of 0.
 */
using Meldanix.Rendering.Annotations.Drawers.Image;

namespace Meldanix.Rendering.Annotations
{
    internal static class DrawerFactory
    {
        public static IImageDrawer GetImageDrawer(AnnotationType type)
        {
            switch (type)
            {
                case AnnotationType.MissingInfo:
                    return new MissingInfoDrawer();
                case AnnotationType.Deficiency:
                    return new DeficiencyDrawer();
                // Highlight and Redaction use the same rectangle drawer type, so any difference
                // between them has to come from the annotation's properties.
                case AnnotationType.Highlight:
                    return new RectangleDrawer();
                case AnnotationType.Redaction:
                    return new RectangleDrawer();
                case AnnotationType.Arrow:
                    return new ArrowDrawer();
                case AnnotationType.Ellipse:
                    return new EllipseDrawer();
                case AnnotationType.OverlappedText:
                    return new TextDrawer();
                case AnnotationType.IconStamp:
                    return new IconStampDrawer();
                case AnnotationType.Signature:
                    return new SignatureDrawer();
            }
            return null;
        }

        public static IPDFDrawer GetPDFDrawer(AnnotationType type)
        {
            switch (type)
            {
                case AnnotationType.MissingInfo:
                    return new Drawers.Pdf.MissingInfoDrawer();
                case AnnotationType.Deficiency:
                    return new Drawers.Pdf.DeficiencyDrawer();
                case AnnotationType.Highlight:
                    return new Drawers.Pdf.RectangleDrawer();
                case AnnotationType.Redaction:
                    return new Drawers.Pdf.RectangleDrawer();
                case AnnotationType.Arrow:
                    return new Drawers.Pdf.ArrowDrawer();
                case AnnotationType.Ellipse:
                    return new Drawers.Pdf.EllipseDrawer();
                // On PDF pages, overlapped text becomes a free-text annotation sized to fit its
                // text, while bitmaps use TextDrawer.
                case AnnotationType.OverlappedText:
                    return new Drawers.Pdf.FreeTextDrawer();
                case AnnotationType.IconStamp:
                    return new Drawers.Pdf.IconStampDrawer();
                case AnnotationType.Signature:
                    return new Drawers.Pdf.SignatureDrawer();

            }
            // A null result tells PDFCanvas to add nothing and return an offset of 0.
            return null;
        }
    }
}
