/*
 * Bundles the annotations to render with their target, which is either a raster image or a PDF
 * page. It also records whether the raster output must be colour. The renderer reads these fields.
 * Disposing the collection disposes every annotation and the target image, but not the PDF page.
 */
using Meldanix.Drawing;
using Meldanix.PDF;
using System;
using System.Collections.Generic;

namespace Meldanix.Rendering.Annotations
{
    public class AnnotationCollection : IAnnotationCollection
    {
        /// <summary>
        /// Starts empty, so the renderer's loop and Dispose's ForEach work without a null check.
        /// </summary>
        public List<IAnnotation> Annotations { get; set; } = new List<IAnnotation>();

        public bool RequireColorBitmap { get; set; }
        public IImage TargetImage { get; set; }
        public PDFPage TargetPDFPage { get; set; }

        public static IAnnotationCollection GetAnnotationCollection()
        {
            return new AnnotationCollection();
        }

        internal AnnotationCollection()
        {

        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Annotations.ForEach(a => a.Dispose());
                    TargetImage?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
