/*
 * Turns translucent highlight annotations into PDF highlight annotations on the target page; every
 * other annotation type, and opaque highlights, are passed over. The new highlight gets the
 * bounding box, DPI and color, and, when ShouldRenderText is set, the text, author and
 * last-modified timestamp.
 */
using Meldanix.PDF;
using Meldanix.PDF.Annotations;

namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class RectangleDrawer : IPDFDrawer
    {
        public int Draw(PDFDrawerProperties drawerProperties)
        {
            int errorsFound = 0;

            if(drawerProperties.Annotation.Properties.Type == AnnotationType.Highlight && !drawerProperties.Annotation.Properties.IsOpaque)
            {
                DrawHighlight(drawerProperties);
            }

            // errorsFound is never changed, so the result is 0 in every case.
            return errorsFound;
        }

        private void DrawHighlight(PDFDrawerProperties drawerProperties)
        {
            AnnotationProperties properties = drawerProperties.Annotation.Properties;

            PDFAnnotationProperties pdfProperties = new PDFAnnotationProperties()
            {
                BoundingBox = properties.BoundingBox,
                DPI = drawerProperties.Annotation.Properties.DPI,
            };

            // The highlight object is disposed when the block ends, after all its fields are set.
            using(IHighlightAnnotation highlightAnnotation = drawerProperties.PDFPage.AddAnnotation<HighlightAnnotation>(pdfProperties))
            {
                highlightAnnotation.SetColor(drawerProperties.Annotation.Properties.Color);

                if(drawerProperties.Annotation.Properties.ShouldRenderText)
                {
                    highlightAnnotation.SetText(drawerProperties.Annotation.Properties.Text);
                    highlightAnnotation.Author = properties.Author;
                    highlightAnnotation.SetLastModifiedDateTime(properties.Timestamp);
                }
            }
        }
    }
}
