/*
 * Renders an annotation's source image at its bounding box and draws a sunken border around the
 * box, returning the image's height, or 0 when there is no source image. A zero width or height in
 * the box falls back to the image's own size for the rendering only; the border still follows the
 * box as given.
 */
using Meldanix.Drawing;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    internal class MissingInfoDrawer : IImageDrawer
    {
        public int Draw(ImageDrawerProperties drawerProps)
        {
            int ntargetImageY = 0;
            // A using statement accepts null, so the check inside still runs; a non-null source
            // image is disposed when the block ends.
            using(drawerProps.Annotation.SourceImage)
            {
                if(drawerProps.Annotation.SourceImage != null)
                {
                    BITMAPINFOHEADER biStamp = drawerProps.Annotation.SourceImage.GetBitmapInfoHeader();

                    ntargetImageY = biStamp.Height;

                    int stampHeight = drawerProps.Annotation.Properties.BoundingBox.Height;
                    int stampWidth = drawerProps.Annotation.Properties.BoundingBox.Width;

                    if(stampHeight == 0 || stampWidth == 0)
                    {
                        stampHeight = biStamp.Height;
                        stampWidth = biStamp.Width;
                    }

                    drawerProps.Annotation.SourceImage.RenderToDevice(drawerProps.Handle,
                      drawerProps.Annotation.Properties.BoundingBox.X, drawerProps.Annotation.Properties.BoundingBox.Y, stampWidth, stampHeight);

                    // Draw sunken border
                    Meldanix.Drawing.RECT r = RECT.FromRectangle(drawerProps.Annotation.Properties.BoundingBox);

                    Meldanix.Drawing.User32.DrawEdge(drawerProps.Handle, ref r, 5 /* EDGE_SUNKEN */, 15  /* 1|2|4|8 */);
                }
            }
            return ntargetImageY;
        }
    }
}
