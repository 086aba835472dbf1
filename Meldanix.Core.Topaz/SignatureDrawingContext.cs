using System;
using System.Drawing;

namespace Meldanix.Core.Topaz
{
    /// <summary>
    /// The SignatureDrawingContext is designed to provide a mapped viewport for
    /// drawing the signature.  It will include the X and Y coordinates of the offset
    /// in the drawing context, the drawing Pen, and the scale factor at which the drawing
    /// should be resized.
    /// <para>SDCTEMP: These items are public and can be used in place of the setter methods.</para>
    /// </summary>
    public class SignatureDrawingContext : IDisposable
    {
        /// <summary>
        /// The X coordinate offset where the drawing will be performed
        /// </summary>
        public int XOrigin;
        /// <summary>
        /// The Y coordinate offset where the drawing will be performed
        /// </summary>
        public int YOrigin;

        /// <summary>
        /// Disposed with this context, including a pen passed in by the caller.
        /// </summary>
        private Pen _pen;

        /// <summary>
        /// Construct the SignatureDrawingContext to use a default pen
        /// </summary>
        public SignatureDrawingContext()
        {
            _pen = new Pen(System.Drawing.Color.Black, 1.0f);
        }

        /// <summary>
        /// Construct the SignatureDrawingContext using an existing pen
        /// </summary>
        /// <param name="pen"></param>
        public SignatureDrawingContext(System.Drawing.Pen pen)
        {
            // Takes ownership of the pen; Dispose releases it, so the caller must not keep using
            // it afterwards.
            _pen = pen;
        }

        /// <summary>
        /// The pen being used to draw the signature in the viewport
        /// </summary>
        public System.Drawing.Pen Pen
        {
            get
            {
                return _pen;
            }
        }

        private double _scaleFactor = 1.0;

        /// <summary>
        /// The scale factor by which the signature will be resized on the drawing
        /// surface.
        /// </summary>
        public double ScaleFactor
        {
            get
            {
                return _scaleFactor;
            }
            set
            {
                // Negative values are ignored silently and the previous factor is kept.
                if (value >= 0.0)
                {
                    _scaleFactor = value;
                }
            }
        }

        /// <summary>
        /// Transform an individual point to its correct place on the drawing surface.
        /// </summary>
        /// <param name="xform"></param>
        public void Transform(ref Point xform)
        {
            // Scales first, then offsets. Example: (10, 7) at scale 1.5 with origin (100, 50)
            // gives (15, 10.5) and then (115, 60.5), which rounds to (115, 61).
            double dx = xform.X;
            double dy = xform.Y;

            dx *= this.ScaleFactor;
            dy *= this.ScaleFactor;

            dx += this.XOrigin;
            dy += this.YOrigin;

            // Adding 0.5 before the int cast rounds halves up only for non-negative results;
            // negative values are cut toward zero.
            xform.X = (int)(dx + 0.5);
            xform.Y = (int)(dy + 0.5);
        }

        /// <summary>
        /// These items need to be properly disposed of when finished
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _isDisposed = false;
        /// <summary>
        /// Dispose of to resources that are being used.
        /// </summary>
        /// <param name="disposing">Indicates whether disposing is running by the Dispose method or being destructed by GC. InheritDoc</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are harmless; only the first one disposes the pen.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // dispose managed resources
                    if (_pen != null)
                    {
                        _pen.Dispose();
                        // Pen is null after disposal, so Draw must not be called on a disposed
                        // context.
                        _pen = null;
                    }
                }
                _isDisposed = true;
            }
        }
    }
}
