namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// The attachment metadata an attachment mapping reads (see AttachmentMappingFactory).
    /// </summary>
    public enum AttachmentMetadataType
    {
        DisplayName = 0,
        FileExtension = 1,
        FileName = 2,
        FileSize = 3,
        IsEmbedded = 4,
        MimeType = 5,
    }
}
