/*
 * Adds an ellipse annotation fitted to the bounding box in the annotation's colour. It attaches
 * text, author and timestamp only when text rendering is on, and it always returns an offset of 0.
 */
using Meldanix.PDF;
using Meldanix.PDF.Annotations;

namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class EllipseDrawer : IPDFDrawer
    {
        public int Draw(PDFDrawerProperties drawerProperties)
        {
            PDFPage p = drawerProperties.PDFPage;
            AnnotationProperties m = drawerProperties.Annotation.Properties;
            PDFAnnotationProperties ap = new PDFAnnotationProperties()
            {
                BoundingBox = m.BoundingBox,
                DPI = drawerProperties.Annotation.Properties.DPI
            };

            using (IEllipseAnnotation a = p.AddAnnotation<EllipseAnnotation>(ap))
            {
                a.SetColor(m.Color);
                if (drawerProperties.Annotation.Properties.ShouldRenderText)
                {
                    a.SetText(drawerProperties.Annotation.Properties.Text);
                    a.Author = m.Author;
                    a.SetLastModifiedDateTime(m.Timestamp);
                }
            }

            return 0;
        }
    }
}
