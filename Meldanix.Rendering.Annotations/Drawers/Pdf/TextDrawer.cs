/*
 * Accepts text annotations for PDF output, draws nothing and returns 0.
 */
namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class TextDrawer : IPDFDrawer
    {
        public int Draw(PDFDrawerProperties drawerProperties)
        {
            return 0;
        }
    }
}
