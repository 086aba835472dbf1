/*
 * Defines the drawing-surface contract: DrawAnnotation returns a vertical offset that the renderer
 * passes to DrawText as its offset.
 */
using System;

namespace Meldanix.Rendering.Annotations
{
    public abstract class Canvas : IDisposable
    {
        public abstract int DrawText(int offset, IAnnotation annotation);

        public abstract int DrawAnnotation(IAnnotation annotation);

        public abstract void Dispose();
    }
}
