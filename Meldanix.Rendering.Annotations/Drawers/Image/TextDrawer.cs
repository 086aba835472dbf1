/*
 * Draws an annotation's text word-wrapped from the top-left of its bounding box in the
 * annotation's font and color. A first DrawTextW call with DT_CALCRECT only measures, resizing a
 * local copy of the box to fit the wrapped text, and the second call draws into that measured
 * rectangle without clipping. The finally block puts back the device context settings and font and
 * clears ShouldRenderText whether or not drawing succeeded.
 */
using Meldanix.Drawing;
using System;
using System.Drawing;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    internal class TextDrawer : IImageDrawer
    {
        private const int BASE_DPI = 72;

        public int Draw(ImageDrawerProperties drawerProps)
        {
            int previousROP2 = GDI32.SetROP2(drawerProps.Handle, 13);
            GDI32.SetTextColor(drawerProps.Handle, (uint)System.Drawing.ColorTranslator.ToWin32(drawerProps.Annotation.Properties.Color));
            int previousBackgroundMode = GDI32.SetBkMode(drawerProps.Handle, 1);
            uint previousBackgroundColor = GDI32.SetBkColor(drawerProps.Handle, (uint)System.Drawing.ColorTranslator.ToWin32(Color.White));

            IntPtr previousFont = IntPtr.Zero;
            IntPtr newFont = IntPtr.Zero;

            DTTextFormat uStyle = DTTextFormat.DT_CALCRECT;

            try
            {
                // ToHfont makes a new GDI font handle, which the finally block deletes after the
                // earlier font is selected back.
                newFont = drawerProps.Annotation.Properties.Font.ToHfont();
                previousFont = GDI32.SelectObject(drawerProps.Handle, newFont);

                Meldanix.Drawing.RECT r = RECT.FromRectangle(drawerProps.Annotation.Properties.BoundingBox);

                //Adjust the bounding rectangle to the size of the text if it is too small
                uStyle |= DTTextFormat.DT_WORDBREAK | DTTextFormat.DT_NOPREFIX;
                // With DT_CALCRECT nothing is drawn; r is adjusted in place to the wrapped text's
                // extent, and the annotation's own BoundingBox stays unchanged.
                User32.DrawTextW(drawerProps.Handle, drawerProps.Annotation.Properties.Text, -1, ref r, uStyle);

                //Setting the correct bounding rectangle
                uStyle = 0;
                uStyle |= DTTextFormat.DT_WORDBREAK | DTTextFormat.DT_NOCLIP;
                // DT_NOPREFIX keeps ampersands as literal characters instead of underline markers.
                uStyle |= DTTextFormat.DT_NOPREFIX;
                User32.DrawTextW(drawerProps.Handle, drawerProps.Annotation.Properties.Text, -1, ref r, uStyle);
            }
            catch(System.Exception)
            {
                throw;
            }
            finally
            {
                GDI32.SetTextColor(drawerProps.Handle, (uint)drawerProps.Annotation.Properties.Color.ToArgb());
                GDI32.SetROP2(drawerProps.Handle, previousROP2);
                GDI32.SetBkMode(drawerProps.Handle, previousBackgroundMode);
                GDI32.SetBkColor(drawerProps.Handle, previousBackgroundColor);
                // The font is restored and deleted only when selecting it returned a previous
                // font.
                if(previousFont != IntPtr.Zero)
                {
                    GDI32.SelectObject(drawerProps.Handle, previousFont);
                    GDI32.DeleteObject(newFont);
                }
                // The PDF highlight drawer checks this flag before attaching text, author and
                // timestamp, so a PDF highlight built afterwards from the same annotation object
                // gets none of them.
                drawerProps.Annotation.Properties.ShouldRenderText = false;
            }

            return 0;
        }
    }
}
