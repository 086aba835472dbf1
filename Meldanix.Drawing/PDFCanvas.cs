/*
 * Draws annotations onto an existing PDF page rather than onto a bitmap. DrawAnnotation picks a
 * PDF drawer by annotation type and hands it the page. DrawText adds a standalone text note only
 * when the annotation's shape is not drawn. Save returns the same page object, now carrying the
 * added annotations.
 */
using Meldanix.PDF;
using System;
using Meldanix.PDF.Annotations;
using Meldanix.Rendering.Annotations;
using IAnnotation = Meldanix.Rendering.Annotations.IAnnotation;

namespace Meldanix.Drawing
{
    public class PDFCanvas : Rendering.Annotations.Canvas, IDisposable
    {
        /// <summary>
        /// The page that every annotation is added to. Dispose leaves it untouched, so the caller
        /// still owns it.
        /// </summary>
        PDFPage _page;

        public PDFCanvas(PDFPage page)
        {
            _page = page;
        }

        public override int DrawText(int offset, IAnnotation annotation)
        {

            // When the shape is drawn, the arrow, ellipse, free-text and icon-stamp drawers attach
            // the text themselves, so a note added here would duplicate it.
            if (!annotation.Properties.ShouldRenderAnnotation && annotation.Properties.ShouldRenderText)
            {
                PDFAnnotationProperties props = new PDFAnnotationProperties()
                {
                    BoundingBox = annotation.Properties.BoundingBox,
                    DPI = annotation.Properties.DPI
                };


                using (ITextAnnotation t = _page.AddAnnotation<TextAnnotation>(props))
                {
                    t.SetText(annotation.Properties.Text);
                    t.Author = annotation.Properties.Author;
                    t.SetLastModifiedDateTime(annotation.Properties.Timestamp);
                }
            }
            return 0;
        }

        public override int DrawAnnotation(IAnnotation annotation)
        {
            Rendering.Annotations.PDFDrawerProperties pdf = new Rendering.Annotations.PDFDrawerProperties()
            {
                PDFPage = _page,
                Annotation = annotation
            };

            var drawer = DrawerFactory.GetPDFDrawer(annotation.Properties.Type);
            // A null drawer means the type has no PDF drawing, so nothing is added and the offset
            // is 0.
            if (drawer != null)
            {
                return drawer.Draw(pdf);
            }
            return 0;
        }

        /// <summary>
        /// The annotations are already on the page by this point, so this only hands back the page
        /// the canvas was built with.
        /// </summary>
        public PDFPage Save()
        {
            return _page;
        }

        public override void Dispose()
        {

        }
    }
}
