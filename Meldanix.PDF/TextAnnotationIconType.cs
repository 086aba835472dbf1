/*
 * Lists the icon choices for text annotations. TextAnnotation.SetIcon stores the member's name as
 * the annotation's Name entry.
 */
using Meldanix.Drawing;

namespace Meldanix.PDF
{
    public enum TextAnnotationIconType
    {
        Comment = 0,
        Key = 1,
        Note = 2,
        Help = 3,
        NewParagraph = 4,
        Paragraph = 5,
        Insert = 6,
    }
}
