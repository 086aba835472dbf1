/*
 * Draws an arrow across an annotation's bounding box, from its top-left corner to its
 * bottom-right, with a six-unit solid pen in the annotation color, then adds a triangular head at
 * the bottom-right end. The head's two base corners sit 36 units back along the line and 9 units
 * to each side of it. After drawing, the bounding box is collapsed to zero size and the device
 * context's pen and mix mode are put back.
 */
using System;
using System.Drawing;
using Meldanix.Drawing;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    internal class ArrowDrawer : IImageDrawer
    {
        public int Draw(ImageDrawerProperties drawerProps)
        {
            // The previous mix mode is kept so it can be restored once the arrow is drawn.
            int previousROP2 = GDI32.SetROP2(drawerProps.Handle, 13);
            IntPtr lineBrush = GDI32.CreatePen(0, 6, (uint)System.Drawing.ColorTranslator.ToWin32(drawerProps.Annotation.Properties.Color));
            IntPtr previousLineBrush = GDI32.SelectObject(drawerProps.Handle, lineBrush);

            //Draw Line
            GDI32.MoveToEx(drawerProps.Handle, drawerProps.Annotation.Properties.BoundingBox.Left, drawerProps.Annotation.Properties.BoundingBox.Top, IntPtr.Zero);
            GDI32.LineTo(drawerProps.Handle, drawerProps.Annotation.Properties.BoundingBox.Right, drawerProps.Annotation.Properties.BoundingBox.Bottom);

            //Draw Arrow Head
            POINT[] pts = new POINT[3];
            POINT startPt = new POINT(drawerProps.Annotation.Properties.BoundingBox.Left, drawerProps.Annotation.Properties.BoundingBox.Top);
            POINT endPt = new POINT(drawerProps.Annotation.Properties.BoundingBox.Right, drawerProps.Annotation.Properties.BoundingBox.Bottom);

            double arrowHeadLength = 36;
            double perpArrowHeadLength = 9;
            double arrowHeadLengthSquared = arrowHeadLength * arrowHeadLength;
            double perpArrowHeadLengthSquared = perpArrowHeadLength * perpArrowHeadLength;

            // The y-named values hold x coordinates and the x-named ones hold y coordinates, as
            // the POINT constructors below show.
            float xPrime = 0;
            float y1 = 0;
            float y2 = 0;
            float x1 = 0;
            float x2 = 0;
            float b = 0;

            // Horizontal and vertical lines get their own branches because the angled case divides
            // by the slope and by its inverse.
            if(startPt.Y == endPt.Y)//Horizontal Line
            {
                if(startPt.X > endPt.X)
                {
                    arrowHeadLength = -arrowHeadLength;
                }
                // Example: an end at (100, 50) reached from the left puts the base corners at (64,
                // 41) and (64, 59); a negated length moves them to the other side of the tip.
                x2 = (float)(endPt.Y - perpArrowHeadLength);
                x1 = (float)(endPt.Y + perpArrowHeadLength);
                y2 = (float)(endPt.X - arrowHeadLength);
                y1 = (float)(endPt.X - arrowHeadLength);
            }
            else if(startPt.X == endPt.X)//Vertical Line
            {
                if(startPt.Y > endPt.Y)
                {
                    arrowHeadLength = -arrowHeadLength;
                }
                y2 = (float)(endPt.X - perpArrowHeadLength);
                y1 = (float)(endPt.X + perpArrowHeadLength);
                x1 = (float)(endPt.Y - arrowHeadLength);
                x2 = (float)(endPt.Y - arrowHeadLength);
            }
            else//Angled Line
            {
                // Slope and intercept of the line; both coordinate differences are nonzero in this
                // branch.
                float m = (float)(startPt.Y - endPt.Y) / (float)(startPt.X - endPt.X);
                float YInt = startPt.Y - (m * startPt.X);

                //xprime is the end of the line which is shortened
                xPrime = (float)Math.Sqrt(arrowHeadLengthSquared / (m * m + 1));
                if((endPt.X - startPt.X) < 0)
                {
                    xPrime = endPt.X + xPrime;
                }
                else
                {
                    xPrime = endPt.X - xPrime;
                }

                float yPrime = xPrime * m + YInt;

                // Steps 9 units each way along the perpendicular, whose slope is -1/m, and b is
                // that perpendicular's intercept through (xPrime, yPrime).
                y2 = -(float)Math.Sqrt(perpArrowHeadLengthSquared / (1f / (m * m) + 1)) + xPrime;
                y1 = (float)Math.Sqrt(perpArrowHeadLengthSquared / (1f / (m * m) + 1)) + xPrime;

                b = yPrime + (1f / m * xPrime);

                x2 = (-y2 * (1f / m)) + b;
                x1 = (-y1 * (1f / m)) + b;
            }

            pts[0] = endPt;
            pts[1] = new POINT((int)y2, (int)x2);
            pts[2] = new POINT((int)y1, (int)x1);

            // Polygon fills with whatever brush the device context already holds; the pen set here
            // draws only the outline.
            GDI32.Polygon(drawerProps.Handle, pts, pts.Length);

            // The box is copied, zeroed in size and assigned back, leaving only its top-left
            // corner on the annotation.
            Rectangle drawnArea = drawerProps.Annotation.Properties.BoundingBox;
            drawnArea.Width = 0;
            drawnArea.Height = 0;
            drawerProps.Annotation.Properties.BoundingBox = drawnArea;

            // The pen is selected out before it is deleted, since a GDI object should not be
            // deleted while selected.
            GDI32.SelectObject(drawerProps.Handle, previousLineBrush);
            GDI32.DeleteObject(lineBrush);
            GDI32.SetROP2(drawerProps.Handle, previousROP2);

            return 0;
        }
    }
}
