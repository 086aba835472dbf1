/*
 * Draws annotations with GDI into an off-screen bitmap that matches a target image's header, then
 * turns that bitmap back into an image. The constructor creates a display DC, a memory DC and the
 * bitmap, and selects the bitmap into the memory DC. PaintImage, DrawAnnotation and DrawText all
 * draw through that memory DC, and Save reads the bitmap. Save must be called before Dispose,
 * which deletes the bitmap and both DCs.
 */
using Meldanix.Drawing;
using System;
using System.Drawing;

namespace Meldanix.Rendering.Annotations
{
    public class BitmapCanvas : Canvas, IDisposable
    {
        protected IntPtr _renderingDC;
        private IntPtr _hDCDisplay = IntPtr.Zero;
        private IntPtr _hBitmap = IntPtr.Zero;

        protected BITMAPINFOHEADER _info;
        private bool _requireColor;
        private SaveRestore<IntPtr> _swapper;

        public BitmapCanvas(BITMAPINFOHEADER info, bool requireColor)
        {
            // Utilities makes a display-compatible bitmap when colour is required or BitCount is
            // above 1, and a 1-bit black-and-white bitmap otherwise.
            Utilities.CreateGDIBitmap(ref _hDCDisplay, ref _hBitmap, ref _renderingDC, info, requireColor);

            _requireColor = requireColor;

            // Keeps the bitmap selected into the drawing DC for the canvas's lifetime. Dispose
            // releases this selection before deleting the bitmap.
            _swapper = new SaveRestore<IntPtr>(_renderingDC, _hBitmap, GDI32.SelectObject);

            _info = info;
        }

        public void PaintImage(IImage image)
        {
            image.RenderToDevice(_renderingDC, 0, 0, _info.Width, _info.Height);
        }

        public IImage Save()
        {
            IImage toReturn = Meldanix.Drawing.Image.FromBitmap(_hBitmap);

            // Images with 2 to 15 bits per pixel are dithered to 8 bits per pixel, as is any depth
            // under 16 when colour is required. For example, a 4-bit source becomes 8-bit, a
            // 24-bit source is left as it is, and a 1-bit source is dithered only when colour is
            // required.
            if ((_info.BitCount > 1 && _info.BitCount < 16) || (_requireColor && _info.BitCount < 16) )
            {
                toReturn.DitherOctreeColor(BitDepth.EightBitsPerPixel);
            }

            var tifInfo = toReturn.GetBitmapInfoHeader();

            // The resolution is copied from the source header only when the new image has none in
            // either direction and the source has both.
            if (tifInfo.XPelsPerMeter == 0 && tifInfo.YPelsPerMeter == 0
                && _info.XPelsPerMeter != 0 && _info.YPelsPerMeter != 0)
            {
                toReturn.SetXDPI(_info.XPelsPerMeter);
                toReturn.SetYDPI(_info.YPelsPerMeter);
            }

            return toReturn;
        }

        public override void Dispose()
        {
            // GDI will not delete a bitmap that is still selected into a DC, so the selection is
            // released first.
            _swapper.Dispose();

            GDI32.DeleteObject(_hBitmap);

            GDI32.DeleteDC(_hDCDisplay);
            GDI32.DeleteDC(_renderingDC);
        }

        public override int DrawText(int noteIconOffset, IAnnotation annotation)
        {
            if (annotation.Properties.Font == null)
            {
                // A font is required because it becomes the GDI font selected into the DC for
                // drawing.
                throw new ArgumentNullException("No font has been setup. Cannot render annotation next.");
            }

            // The using block disposes the annotation's Font when drawing ends, so this call
            // consumes the font.
            using (annotation.Properties.Font)
            {
                IntPtr f = annotation.Properties.Font.ToHfont();
                // Each nested SaveRestore applies one setting to the DC and sets it back when its
                // block ends. The settings are a white background, black text, transparent
                // background mode, and then the font, which is given a callback that calls
                // DeleteObject.
                using (new SaveRestore<uint>(_renderingDC, (uint)ColorTranslator.ToWin32(Color.White), GDI32.SetBkColor))
                {
                    using (new SaveRestore<uint>(_renderingDC, (uint)ColorTranslator.ToWin32(Color.Black), GDI32.SetTextColor))
                    {
                        using (new SaveRestore<int>(_renderingDC, (int)GDIBackgroundMode.Transparent, GDI32.SetBkMode))
                        {
                            using (new SaveRestore<IntPtr>(_renderingDC, f, GDI32.SelectObject, v => { GDI32.DeleteObject(v); }))
                            {
                                // The text box starts at the bounding box's top-left corner, is a
                                // fifth of the bitmap width wide, and has zero height. For a page
                                // 2550 pixels wide, that gives a box 510 pixels wide. The box is
                                // then moved down by the offset that the shape drawing returned.
                                RECT bounds = RECT.FromRectangle(Utilities.CalculateNoteTextRectangle(_info, annotation.Properties.BoundingBox));
                                bounds.Top += noteIconOffset;
                                // A length of -1 tells DrawTextW that the string is
                                // null-terminated. The second call, with DT_CALCRECT, measures the
                                // text into bounds without drawing it.
                                User32.DrawTextW(_renderingDC, annotation.Properties.Text, -1, ref bounds, annotation.Properties.DTTextFormat);
                                User32.DrawTextW(_renderingDC, annotation.Properties.Text, -1, ref bounds, DTTextFormat.DT_CALCRECT);
                            }
                        }
                    }
                }
            }

            return 0;
        }

        public override int DrawAnnotation(IAnnotation annotation)
        {
            // The drawer runs with the background set to the AppWorkspace system colour and the
            // text colour set to HighlightText. The finally block restores the previous colours
            // even if the drawer throws.
            uint oldBk = GDI32.SetBkColor(_renderingDC, (uint)ColorTranslator.ToWin32(SystemColors.AppWorkspace));
            uint oldTxt = GDI32.SetTextColor(_renderingDC, (uint)ColorTranslator.ToWin32(SystemColors.HighlightText));

            try
            {
                var drawerProperties = new ImageDrawerProperties()
                {
                    Handle = _renderingDC,
                    Annotation = annotation,
                    TargetImageInfoHeader = _info
                };

                var drawer = DrawerFactory.GetImageDrawer(annotation.Properties.Type);
                if(drawer != null)
                {
                    // The drawer's result is returned as the offset for the annotation's text.
                    return drawer.Draw(drawerProperties);
                }
                return 0;
            }
            finally
            {
                GDI32.SetBkColor(_renderingDC, oldBk);
                GDI32.SetTextColor(_renderingDC, oldTxt);
            }
        }
    }
}
