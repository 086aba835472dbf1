/*
 * Draws one annotation on a PDF page; the rectangle drawer returns an error count.
 */
namespace Meldanix.Rendering.Annotations
{
    internal interface IPDFDrawer
    {
        int Draw(PDFDrawerProperties drawerProperties);
    }
}
