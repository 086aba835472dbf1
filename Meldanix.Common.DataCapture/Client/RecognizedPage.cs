namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// The recognition (OCR) results of one page of a document.
    /// </summary>
    public class RecognizedPage
    {
        public long PageID { get; set; }
    }
}
