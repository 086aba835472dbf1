namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of an OCR step. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentOCRAction : long
    {
        AutoOCR = 1,
        PagesPerLine = 2,
    }
}
