/*
 * Outlines an ellipse inscribed in the annotation's bounding box with a solid pen in the
 * annotation color and ANNOTATION_WEIGHT width. Background and mix modes are switched for the
 * call, then restored along with the prior pen before the pen is deleted.
 */
using Meldanix.Drawing;
using System;
using System.Drawing;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    internal class EllipseDrawer : IImageDrawer
    {
        private const int ANNOTATION_WEIGHT = 2;

        public int Draw(ImageDrawerProperties drawerProps)
        {
            int previousBkMode = GDI32.SetBkMode(drawerProps.Handle, 1);
            int previousROP2 = GDI32.SetROP2(drawerProps.Handle, 10);
            IntPtr ellipsePen = GDI32.CreatePen(0, ANNOTATION_WEIGHT, (uint)System.Drawing.ColorTranslator.ToWin32(drawerProps.Annotation.Properties.Color));
            IntPtr previousEllipsePen = GDI32.SelectObject(drawerProps.Handle, ellipsePen);

            // Ellipse also fills with whatever brush the context already holds; only the pen is
            // set here.
            GDI32.Ellipse(drawerProps.Handle, drawerProps.Annotation.Properties.BoundingBox.Left, drawerProps.Annotation.Properties.BoundingBox.Top, drawerProps.Annotation.Properties.BoundingBox.Right, drawerProps.Annotation.Properties.BoundingBox.Bottom);

            GDI32.SelectObject(drawerProps.Handle, previousEllipsePen);
            GDI32.SetBkMode(drawerProps.Handle, previousBkMode);
            GDI32.SetROP2(drawerProps.Handle, previousROP2);
            GDI32.DeleteObject(ellipsePen);
            return 0;
        }
    }
}
