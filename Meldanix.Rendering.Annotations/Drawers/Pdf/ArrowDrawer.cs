/*
 * Adds a line annotation across the diagonal of the bounding box, coloured from the annotation,
 * with optional note text.
 */
using Meldanix.PDF;
using Meldanix.PDF.Annotations;

namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class ArrowDrawer : IPDFDrawer
    {
        public int Draw(PDFDrawerProperties drawerProperties)
        {
            PDFPage p = drawerProperties.PDFPage;
            AnnotationProperties m = drawerProperties.Annotation.Properties;

            // The line runs from the box's top-left to its bottom-right. For example, a box at
            // (10, 20) sized 30 by 40 gives a line from (10, 20) to (40, 60).
            PDFAnnotationProperties ap = new PDFAnnotationProperties()
            {
                StartPoint = new System.Drawing.Point(m.BoundingBox.Left, m.BoundingBox.Top),
                EndPoint = new System.Drawing.Point(m.BoundingBox.Right, m.BoundingBox.Bottom),
                DPI = drawerProperties.Annotation.Properties.DPI
            };

            using (ILineAnnotation a = p.AddAnnotation<LineAnnotation>(ap))
            {
                a.SetColor(m.Color);
                a.SetFillColor(m.Color);
                a.SetWidth(1.0);
                // Text, author and timestamp are attached only when text rendering is on. This is
                // why PDFCanvas skips its own note for drawn shapes.
                if (m.ShouldRenderText)
                {
                    a.SetText(drawerProperties.Annotation.Properties.Text);
                    a.SetLastModifiedDateTime(m.Timestamp);
                    a.Author = m.Author;

                }
            }

            // Returns 0, so any text is not offset.
            return 0;
        }
    }
}
