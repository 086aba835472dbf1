/*
 * Couples an optional source image with properties; the stamp drawers dispose the image, and other
 * drawers update the properties.
 */
using Meldanix.Drawing;
using System;

namespace Meldanix.Rendering.Annotations
{
    public interface IAnnotation : IDisposable
    {
        /// <summary>
        /// The image to be rendered
        /// </summary>
        IImage SourceImage
        {
            get;
            set;
        }

        AnnotationProperties Properties
        {
            get;
            set;
        }
    }
}
