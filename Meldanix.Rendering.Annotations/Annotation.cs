/*
 * Holds a single annotation: its settings plus an optional source image. It is created through
 * GetAnnotation because the constructor is internal. Disposing it releases the image and the
 * properties, which in turn release the font.
 */
using Meldanix.Drawing;
using System;

namespace Meldanix.Rendering.Annotations
{
    public class Annotation : IAnnotation
    {
        public AnnotationProperties Properties { get; set; }

        public IImage SourceImage { get; set; }

        public static Annotation GetAnnotation()
        {
            return new Annotation();
        }

        internal Annotation()
        {
            // Properties starts non-null, so drawers can read it without a check.
            Properties = new AnnotationProperties();
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes any repeated Dispose call do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    SourceImage?.Dispose();
                    Properties.Dispose();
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
