namespace Meldanix.Core
{
    /// <summary>
    /// File type numbers as plain numbers, to compare with a document type's or rendition's
    /// FileTypeID.
    /// </summary>
    public static class FileTypeConstants
    {
        public const long Email = (long)Meldanix.FileTypes.Email;
        public const long EmailAttachment = (long)Meldanix.FileTypes.EmailAttachment;
    }
}
