using Meldanix.Drawing;
using Meldanix.PDF;
using System;

namespace Meldanix.Rendering.Annotations
{
    /// <summary>
    /// This interface defines the requirements for the AnnotationRenderer
    /// </summary>
    public interface IAnnotationRenderer : IDisposable
    {
        /// <summary>
        /// The base temp directory where intermediate files should be saved
        /// </summary>
        String TempDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// The save format that should be used at the end of rendering
        /// </summary>
        ImageFileType SaveFormat
        {
            get;
            set;
        }
        /// <summary>
        /// The save format file extension that should be used at the end of rendering
        /// </summary>
        String SaveFormatExtension
        {
            get;
            set;
        }

        /// <summary>
        /// The primary image render function
        /// </summary>
        /// <param name="annotationCollection">The target image and the annotations to render on it</param>
        /// <returns>Returns the rendered image.</returns>
        IImage RenderImage(IAnnotationCollection annotationCollection);

        /// <summary>
        /// The primary PDF render function
        /// </summary>
        /// <param name="annotationCollection">The target PDF page and the annotations to render on it</param>
        /// <returns>Returns the rendered PDF page.</returns>
        PDFPage RenderPDF(IAnnotationCollection annotationCollection);
    }
}
