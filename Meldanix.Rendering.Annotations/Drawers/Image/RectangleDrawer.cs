/*
 * Fills the annotation's bounding box with a solid brush in the annotation color through PatBlt.
 */
using System;
using System.Drawing;
using Meldanix.Drawing;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    internal class RectangleDrawer : IImageDrawer
    {

        public int Draw(ImageDrawerProperties drawerProps)
        {
            IntPtr pBitmapBrush = GDI32.CreateSolidBrush((uint)System.Drawing.ColorTranslator.ToWin32(drawerProps.Annotation.Properties.Color));
            // IsOpaque chooses between two raster operations that set how the brush combines with
            // the pixels already there; the brush is selected out before it is deleted.
            uint rasterOperation = drawerProps.Annotation.Properties.IsOpaque ? (uint)0x00F00021 : (uint)0x00A000C9;
            IntPtr previousBitmapBrush = GDI32.SelectObject(drawerProps.Handle, pBitmapBrush);
            GDI32.PatBlt(drawerProps.Handle, drawerProps.Annotation.Properties.BoundingBox.Left, drawerProps.Annotation.Properties.BoundingBox.Top, drawerProps.Annotation.Properties.BoundingBox.Width, drawerProps.Annotation.Properties.BoundingBox.Height, rasterOperation);
            GDI32.SelectObject(drawerProps.Handle, previousBitmapBrush);
            GDI32.DeleteObject(pBitmapBrush);
            return 0;
        }
    }
}
