/*
 * Mutable settings bag shared by the canvases and drawers. It holds the shape type, colour,
 * bounding box in pixels, note text, author, timestamp, the font used for text, and the flags that
 * choose whether the shape and the text are rendered. Dispose releases only the font.
 */
using Meldanix.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.Rendering.Annotations
{
    public class AnnotationProperties : IDisposable
    {
        public List<Signature> SignatureModificationList { get; set; }
        public AnnotationType Type { get; set; }
        public Color Color { get; set; }
        public bool IsOpaque { get; set; }
        public Rectangle BoundingBox { get; set; }
        /// <summary>
        /// Starts empty, so drawers can split or draw the text without a null check.
        /// </summary>
        public string Text { get; set; } = string.Empty;
        public Font Font { get; set; }
        public DTTextFormat DTTextFormat { get; set; }
        public uint RasterOp { get; set; }
        public string Author { get; set; }
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// This is the resolution of BoundingBox. The free-text drawer scales by DPI/72, so the
        /// default of 72 makes pixels equal PDF points.
        /// </summary>
        public int DPI { get; set; } = 72;
        public bool IsRotated { get; set; }
        public bool UseOverlay { get; set; }
        public bool IsTextPage { get; set; } 
        /// <summary>
        /// The renderer checks ShouldRenderAnnotation and ShouldRenderText separately, so both,
        /// either or neither may be set.
        /// </summary>
        public bool ShouldRenderText { get; set; }
        public bool ShouldRenderAnnotation { get; set; }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Font?.Dispose();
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
