namespace Meldanix
{
    /// <summary>
    /// A mask that a document type lays over the pages of its images.
    /// </summary>
    public interface IImageMask
    {
    }
}
