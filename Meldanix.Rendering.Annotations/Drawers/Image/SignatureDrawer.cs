/*
 * Draws handwritten signatures as polylines with a four-unit black pen, whatever the annotation
 * color. Each signature's Strokes lists start indexes into Points, and a stroke runs up to the
 * next start or to the end of Points. Every point is scaled by ScaleFactor and YScaleFactor,
 * offset by XOffset and YOffset, then truncated to whole device units.
 */
using Meldanix.Drawing;
using System;
using System.Drawing;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    internal class SignatureDrawer : IImageDrawer
    {
        /// <summary>
        /// These pen handles are recreated on each Draw call, and the pen is selected out and
        /// deleted before returning.
        /// </summary>
        IntPtr blackPen = IntPtr.Zero;
        IntPtr oldPen = IntPtr.Zero;

        public int Draw(ImageDrawerProperties drawerProperties)
        {
            blackPen = GDI32.CreatePen(0, 4, (uint)System.Drawing.ColorTranslator.ToWin32(Color.Black));
            oldPen = GDI32.SelectObject(drawerProperties.Handle, blackPen);

            foreach(Signature signature in drawerProperties.Annotation.Properties.SignatureModificationList)
            {
                for(int i = 0; i < signature.Strokes.Count; i++)
                {
                    int stroke = signature.Strokes[i];
                    // Example: Strokes [0, 3] over five points draws points 0 to 2, then points 3
                    // to 4.
                    int nextStroke = signature.Strokes.Count - 1 == i ? signature.Points.Count : signature.Strokes[i + 1];

                    double x = signature.Points[stroke].X;
                    double y = signature.Points[stroke].Y;

                    x *= signature.ScaleFactor;
                    y *= signature.YScaleFactor;

                    x += signature.XOffset;
                    y += signature.YOffset;

                    GDI32.MoveToEx(drawerProperties.Handle, (int)x, (int)y, IntPtr.Zero);

                    // The loop starts at the stroke's first point, so its first LineTo has zero
                    // length.
                    for(int j = stroke; j < nextStroke; j++)
                    {
                        x = signature.Points[j].X;
                        y = signature.Points[j].Y;

                        x *= signature.ScaleFactor;
                        y *= signature.YScaleFactor;

                        x += signature.XOffset;
                        y += signature.YOffset;

                        GDI32.LineTo(drawerProperties.Handle, (int)x, (int)y);
                    }
                }
            }
            GDI32.SelectObject(drawerProperties.Handle, oldPen);
            GDI32.DeleteObject(blackPen);

            return 0;
        }
    }
}
