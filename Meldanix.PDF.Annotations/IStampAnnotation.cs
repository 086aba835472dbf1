namespace Meldanix.PDF.Annotations
{
    /// <summary>
    /// A stamp annotation of a PDF page.
    /// </summary>
    public interface IStampAnnotation : IAnnotation
    {
    }
}
