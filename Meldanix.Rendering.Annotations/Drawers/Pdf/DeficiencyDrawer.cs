/*
 * Adds nothing to the page and returns 0, so a deficiency produces no PDF content from this
 * drawer.
 */
using Meldanix.PDF;
using Meldanix.PDF.Annotations;

namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class DeficiencyDrawer : IPDFDrawer
    {
        public int Draw(PDFDrawerProperties drawerProperties)
        {
            return 0;
        }
    }
}
