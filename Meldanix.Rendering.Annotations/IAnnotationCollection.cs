using Meldanix.Drawing;
using Meldanix.PDF;
using System;
using System.Collections.Generic;

namespace Meldanix.Rendering.Annotations
{
    ///<summary>
    ///This interface is used to access and manage details regarding annotations,
    ///including the IImage or PDFPage to render the annotation, the annotations
    ///that need to be rendered, and whether or not a color bitmap is required.
    ///</summary>
    public interface IAnnotationCollection : IDisposable
    {
        /// <summary>
        /// The IImage to be rendered on. 
        /// <para>Can be null if the target is to be a PDF</para>
        /// </summary>
        IImage TargetImage
        {
            get;
            set;
        }

        /// <summary>
        /// The PDF page to be rendered on. 
        /// <para>Can be null if the target is to be an image</para>
        /// </summary>
        PDFPage TargetPDFPage
        {
            get;
            set;
        }

        /// <summary>
        /// IAnnotation objects that represent individual 
        /// pieces to be rendered on the target
        /// </summary>
        List<IAnnotation> Annotations
        {
            get;
            set;
        }

        /// <summary>
        /// Boolean value indicating if a color capable image is required.
        /// </summary>
        bool RequireColorBitmap
        {
            get;
            set;
        }
    }
}
