/*
 * Creates a generic annotation with the Text subtype over the bounding box, and lets callers
 * choose its icon.
 */
using Datalogics.PDFL;

namespace Meldanix.PDF.Annotations
{
    internal class TextAnnotation : PDFAnnotation<Annotation>, ITextAnnotation
    {
        private const string TEXT_SUBTYPE_NAME = "Text";
        protected override void createAnnotation()
        {
            Annotation = new Annotation(DatalogicsPage, TEXT_SUBTYPE_NAME, BoundingBox);
        }

        public void SetIcon(TextAnnotationIconType iconType)
        {
            // Writes the enum member's name, such as "Comment" or "Help", as the Name entry of the
            // annotation dictionary.
            SetPDFDictProperty(PDFKeyNames.Annotations.NAME, PDFConvert.ToDatalogicsString(Annotation.PDFDict.Document, iconType.ToString(), false, false));
        }
    }
}
