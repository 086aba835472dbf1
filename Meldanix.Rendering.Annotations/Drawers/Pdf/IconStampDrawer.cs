/*
 * Adds a stamp annotation showing the annotation's source image, when there is one. When text
 * rendering is on, it also adds a text note over the same box. Draw is virtual so the missing-info
 * drawer can size the box first.
 */
using Meldanix.PDF;
using Meldanix.PDF.Annotations;

namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class IconStampDrawer : IPDFDrawer
    {
        public virtual int Draw(PDFDrawerProperties drawerProperties)
        {
            PDFAnnotationProperties ap = new PDFAnnotationProperties()
            {
                BoundingBox = drawerProperties.Annotation.Properties.BoundingBox,
                DPI = drawerProperties.Annotation.Properties.DPI
            };

            if (drawerProperties.Annotation.SourceImage != null)
            {
                ap.Image = drawerProperties.Annotation.SourceImage;
                // The using block disposes the source image once the stamp is added, so this call
                // consumes the image.
                using (drawerProperties.Annotation.SourceImage)
                {
                    // The stamp needs no further settings, so its wrapper is released straight
                    // away.
                    using (IStampAnnotation s = drawerProperties.PDFPage.AddAnnotation<StampAnnotation>(ap))
                    {}
                }
            }
            if (drawerProperties.Annotation.Properties.ShouldRenderText)
            {
                using (ITextAnnotation t = drawerProperties.PDFPage.AddAnnotation<TextAnnotation>(ap))
                {
                    t.SetText(drawerProperties.Annotation.Properties.Text);
                    t.Author = drawerProperties.Annotation.Properties.Author;
                    t.SetLastModifiedDateTime(drawerProperties.Annotation.Properties.Timestamp);
                }
            }
            // Returns 0; MissingInfoDrawer supplies its own offset.
            return 0;
        }
    }
}
