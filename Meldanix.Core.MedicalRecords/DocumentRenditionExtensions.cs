namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The file type of a document's current content, as the transcription code asks about it.
    /// </summary>
    public static class DocumentRenditionExtensions
    {
        /// <summary>
        /// Whether the default rendition of the document's latest revision is text (as a text
        /// report or as the transcription text file type) or HTML, so its content can be edited as text.
        /// </summary>
        public static bool IsLatestRevisionDefaultRenditionTextOrHtml(this Document document)
        {
            Rendition rendition = document.DefaultRenditionOfLatestRevision;
            if (rendition == null)
            {
                return false;
            }
            long fileTypeID = rendition.FileTypeID;
            return fileTypeID == (long)FileTypes.Text
                || fileTypeID == (long)FileTypes.FT_TEXT
                || fileTypeID == (long)FileTypes.HTML;
        }
    }
}
