/*
 * Draws a missing-info icon stamp and reports the icon height as the text offset. When the
 * bounding box has zero width or height, it is replaced with an icon-sized box at the same
 * position, which changes the annotation's own properties. For example, a 32 by 40 icon at (100,
 * 200) with no size gives a box of (100, 200, 32, 40) and returns 40.
 */
using Meldanix.PDF;
using Meldanix.PDF.Annotations;

namespace Meldanix.Rendering.Annotations.Drawers.Pdf
{
    internal class MissingInfoDrawer : IconStampDrawer
    {
        public override int Draw(PDFDrawerProperties drawerProperties)
        {
            int noteIconOffset = 0;
            if (drawerProperties.Annotation.SourceImage != null)
            {
                // The header is read before base.Draw, because base.Draw disposes the source
                // image.
                var noteIconInfo = drawerProperties.Annotation.SourceImage.GetBitmapInfoHeader();
                noteIconOffset = noteIconInfo.Height;

                if (drawerProperties.Annotation.Properties.BoundingBox.Height == 0 || drawerProperties.Annotation.Properties.BoundingBox.Width == 0)
                {
                    drawerProperties.Annotation.Properties.BoundingBox =
                       new System.Drawing.Rectangle(
                           drawerProperties.Annotation.Properties.BoundingBox.X,
                           drawerProperties.Annotation.Properties.BoundingBox.Y,
                           noteIconInfo.Width,
                           noteIconInfo.Height);
                }
            }
            base.Draw(drawerProperties);

            return noteIconOffset;
        }

    }
}
