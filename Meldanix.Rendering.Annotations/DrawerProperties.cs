/*
 * Holds the inputs handed to a drawer: the annotation, plus either the GDI device context and
 * target bitmap header for raster drawing, or the page for PDF drawing.
 */
using Meldanix.Drawing;
using Meldanix.PDF;
using System;

namespace Meldanix.Rendering.Annotations
{
    public class DrawerProperties
    {
        internal DrawerProperties()
        {
        }

        public IAnnotation Annotation { get; set; }
    }

    public class ImageDrawerProperties : DrawerProperties
    {
        public IntPtr Handle { get; set; }
        public BITMAPINFOHEADER TargetImageInfoHeader { get; set; }
    }

    public class PDFDrawerProperties : DrawerProperties
    {
        public PDFPage PDFPage { get; set; }
    }
}
