using Meldanix.Drawing;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    /// <summary>
    /// Scales the annotation's source image into its bounding box and copies it onto the target
    /// using the annotation's raster op.
    /// </summary>
    internal class IconStampDrawer : IImageDrawer
    {
        public int Draw(ImageDrawerProperties drawerProps)
        {
            // The source image is disposed when drawing ends, so it cannot be drawn again from
            // this annotation.
            using(drawerProps.Annotation.SourceImage)
            {
                if(drawerProps.Annotation.SourceImage != null)
                {
                    // Create a memory device compatible with the above DC variable
                    System.IntPtr hMemDC = GDI32.CreateCompatibleDC(drawerProps.Handle);
                    // Create a compatible bitmap
                    System.IntPtr hBitmap = GDI32.CreateCompatibleBitmap(drawerProps.Handle, drawerProps.Annotation.Properties.BoundingBox.Width, drawerProps.Annotation.Properties.BoundingBox.Height);
                    // Select the bitmap object in the memory DC
                    System.IntPtr hOld = GDI32.SelectObject(hMemDC, hBitmap);

                    // Get stamp bitmap information
                    BITMAPINFOHEADER biStamp = drawerProps.Annotation.SourceImage.GetBitmapInfoHeader();
                    // Draw the stamp image to GDI memory device
                    drawerProps.Annotation.SourceImage.RenderToDevice(hMemDC, 0, 0, drawerProps.Annotation.Properties.BoundingBox.Width, drawerProps.Annotation.Properties.BoundingBox.Height);

                    // Draw sunken rectangle (sunken rectangle shows the imaged stamp is selected)
                    Meldanix.Drawing.RECT r = RECT.FromRectangle(drawerProps.Annotation.Properties.BoundingBox);
                    // 15 is BF_RECT, so all four sides get the sunken edge.
                    Meldanix.Drawing.User32.DrawEdge(drawerProps.Handle, ref r, 5 /* EDGE_SUNKEN */, 15 /* 1|2|4|8 */);

                    // Copy stamp image into rendering device
                    GDI32.BitBlt(drawerProps.Handle, drawerProps.Annotation.Properties.BoundingBox.Left, drawerProps.Annotation.Properties.BoundingBox.Top,
                      drawerProps.Annotation.Properties.BoundingBox.Width, drawerProps.Annotation.Properties.BoundingBox.Height, hMemDC, 0, 0,
                      drawerProps.Annotation.Properties.RasterOp);

                    // Restore memory device state
                    GDI32.SelectObject(hMemDC, hOld);
                    GDI32.DeleteDC(hMemDC);
                    GDI32.DeleteObject(hBitmap);
                }
                return 0;
            }
        }
    }
}
