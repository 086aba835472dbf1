// Stand-in for Aspose.Words' save settings: the PDF standards and image colour modes that the conversion properties name.
namespace Aspose.Words.Saving
{
    public enum PdfCompliance
    {
        Pdf20,
        PdfA1a,
        PdfA1b
    }

    public enum ImageColorMode
    {
        None,
        Grayscale,
        BlackAndWhite
    }
}
