/*
 * Hands out a new AnnotationRenderer on each call, since its constructor is internal.
 */
using Meldanix.Drawing;

namespace Meldanix.Rendering.Annotations
{
    internal static class AnnotationRendererFactory
    {
        public static IAnnotationRenderer GetAnnotationRenderer()
        {
            return new AnnotationRenderer();
        }
    }
}
