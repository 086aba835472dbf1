/*
 * Kinds of image markup, from stamps and redactions to shapes, text and signatures, numbered from
 * zero in order.
 */
namespace Meldanix.Common.Core
{
    public enum ImageMarkupType
    {
        RevisionStamp,
        RedactionBitmap,
        Line,
        Arrow,
        Highlight,
        Ellipse,
        Text,
        Freehand,
        Checkmark,
        Signature,
        Rectangle,
    }
}
