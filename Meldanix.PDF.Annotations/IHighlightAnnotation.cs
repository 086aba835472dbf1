namespace Meldanix.PDF.Annotations
{
    /// <summary>
    /// A highlight annotation of a PDF page.
    /// </summary>
    public interface IHighlightAnnotation : IAnnotation
    {
    }
}
