namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// The file formats a physician acknowledgment note may be placed on, numbered as a rendition's
    /// file type ID: AUF text reports (1) and ELP images (2).
    /// </summary>
    public enum DocumentFileTypes : long
    {
        AUF = 1,
        ELP = 2
    }
}
