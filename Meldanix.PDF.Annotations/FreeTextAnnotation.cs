/*
 * Adds a PDFL free-text annotation over the bounding box, starting with empty text. Font size,
 * face, rectangle and text color pass straight through to the underlying annotation. Those changes
 * only show once an appearance is generated, either by GenerateAppearance or by the base Dispose.
 */
using System.Drawing;
using Datalogics.PDFL;
using Color = System.Drawing.Color;

namespace Meldanix.PDF.Annotations
{
    internal class FreeTextAnnotation : PDFAnnotation<Datalogics.PDFL.FreeTextAnnotation>, IFreeTextAnnotation
    {
        protected override void createAnnotation()
        {
            Annotation = new Datalogics.PDFL.FreeTextAnnotation(DatalogicsPage, BoundingBox, "");
            // Width is forced to zero right after construction, before any caller gets the object.
            Annotation.Width = 0.0;
        }

        public double FontSize
        {
            get { return Annotation.FontSize; }
            set { Annotation.FontSize = value; }
        }

        public string FontFace
        {
            get { return Annotation.FontFace; }
            set { Annotation.FontFace = value; }
        }

        public Datalogics.PDFL.Rect Rect
        {
            get { return Annotation.Rect; }
            set { Annotation.Rect = value; }
        }

        public void SetTextColor(Color color)
        {
            Annotation.TextColor = PDFConvert.ToDatalogicsColor(color);
        }

        public void GenerateAppearance()
        {
            // Rebuilding the appearance stream makes earlier FontSize, FontFace or TextColor
            // changes visible. The base Dispose regenerates it again, so calling this first is
            // optional.
            Annotation.NormalAppearance = Annotation.GenerateAppearance();
        }
    }
}
