namespace Meldanix.PDF.Annotations
{
    /// <summary>
    /// A ellipse annotation of a PDF page.
    /// </summary>
    public interface IEllipseAnnotation : IAnnotation
    {
    }
}
