/*
 * Lists the annotation kinds; the PDF rectangle drawer compares against Highlight to decide
 * whether to draw anything.
 */
namespace Meldanix.Rendering.Annotations
{
    public enum AnnotationType
    {
        None,
        IconStamp,
        OverlappedText,
        Highlight,
        Redaction,
        Arrow,
        Ellipse,
        Deficiency,
        MissingInfo,
        Signature,
        Annotation,
        Stamp,
        Text,
    }
}
