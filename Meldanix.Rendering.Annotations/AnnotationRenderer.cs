/*
 * Renders an annotation collection onto a copy of a raster image or onto a PDF page, using the
 * matching canvas. RenderImage and RenderPDF each build their canvas and then share one loop. For
 * each annotation, that loop draws the shape and then the text. The canvas is disposed when each
 * call returns, after Save has produced the result.
 */
using Meldanix.PDF;
using Meldanix.Drawing;
using System;

namespace Meldanix.Rendering.Annotations
{
    internal class AnnotationRenderer : IAnnotationRenderer, IDisposable
    {
        public ImageFileType SaveFormat { get; set; }
        public string TempDirectory { get; set; }
        public string SaveFormatExtension { get; set; } = ".tif";

        public const int DEFAULT_ICON_ID = 0;

        private const int BASE_DPI = 72;
        private const int ANNOTATION_WEIGHT = 2;
        private const int MIN_ARROWS_SCALE = 3;
        public const int STAPLE_ICON_ID = 8;
        public const int BACKSTAPLE_ICON_ID = 9;

        private bool disposedValue;

        internal AnnotationRenderer()
        {
        }

        public IImage RenderImage(IAnnotationCollection annotationCollection)
        {
            // The canvas takes its size and colour depth from the target's header. The target is
            // then painted in as the background before any annotation is drawn.
            using (BitmapCanvas canvas = new BitmapCanvas(annotationCollection.TargetImage.GetBitmapInfoHeader(), annotationCollection.RequireColorBitmap)) {
                canvas.PaintImage(annotationCollection.TargetImage);

                render(canvas, annotationCollection);

                return canvas.Save();
            }
        }

        public PDFPage RenderPDF(IAnnotationCollection annotationCollection)
        {
            using (PDFCanvas canvas = new PDFCanvas(annotationCollection.TargetPDFPage))
            {
                render(canvas, annotationCollection);
                // Returns the page given in the collection, now carrying the added annotations.
                return canvas.Save();
            }
        }

        private void render(Canvas canvas, IAnnotationCollection annotationCollection)
        {
            // Order matters here. The shape is drawn first because its return value becomes the
            // text's vertical offset, such as the icon height from the PDF missing-info drawer.
            foreach (IAnnotation annotation in annotationCollection.Annotations)
            {
                int noteIconOffset = 0;
                // With ShouldRenderAnnotation false, the offset stays 0, so the text starts at the
                // top of the bounding box.
                if (annotation.Properties.ShouldRenderAnnotation)
                {
                    noteIconOffset = canvas.DrawAnnotation(annotation);
                }
                if(annotation.Properties.ShouldRenderText)
                {
                    canvas.DrawText(noteIconOffset, annotation);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
