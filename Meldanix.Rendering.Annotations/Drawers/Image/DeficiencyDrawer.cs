/*
 * Draws multi-line text annotations in Arial, sized so the widest line fits a width derived from
 * the target image's resolution. Draw splits the text on newlines, pads it to six lines, asks
 * createMedicalDeficiencyFont for a font whose height comes from pickFontSize, and writes the
 * lines either down the page or, when rotated, as columns stepping from right to left.
 * pickFontSize measures on the device context with temporary fonts and puts the context's original
 * font back before returning; Draw deletes the font it was given once the text is out.
 */
using Meldanix.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Meldanix.Rendering.Annotations.Drawers.Image
{
    internal class DeficiencyDrawer : IImageDrawer
    {
        private const string MEDICAL_DEFICIENCY_FONT = "Arial";
        /// <summary>
        /// Floor for the fitted size; the result is raised to this even when text at that size is
        /// still wider than the limit.
        /// </summary>
        private const int MINIMUM_FONTSIZE = 6;
        // Max width when width measured in points. 125 point = wide enough for 25 characters.
        private const int BASE_MR_WIDTH = 1250;
        // Max height (<= 6) when height measured in points.
        private const int BASE_MR_HEIGHT = 250;

        public int Draw(ImageDrawerProperties drawerProps)
        {
            int prevBkMode = GDI32.SetBkMode(drawerProps.Handle, 1); // 1 = TRANSPARENT
            List<string> lines = new List<string>();
            lines.AddRange(drawerProps.Annotation.Properties.Text.Split('\n'));
            for(int i = lines.Count; i < 6; i++)
            {
                lines.Add(string.Empty);
            }

            BITMAPINFOHEADER targetImageInfoHeader = drawerProps.TargetImageInfoHeader;
            // The target image's YPelsPerMeter value is what reaches pickFontSize as its DPI
            // argument.
            IntPtr hfont = createMedicalDeficiencyFont(drawerProps.Handle, drawerProps.Annotation.Properties.IsRotated, lines, targetImageInfoHeader.YPelsPerMeter);
            IntPtr hfontPrevious = GDI32.SelectObject(drawerProps.Handle, hfont);
            TEXTMETRICS metrics = new TEXTMETRICS();
            GDI32.GetTextMetrics(drawerProps.Handle, out metrics);
            // The selected font's tmHeight is the step between lines in both layouts.
            int spacingBetweenLines = (int)metrics.tmHeight;

            uint prevColor = GDI32.SetTextColor(drawerProps.Handle, (uint)System.Drawing.ColorTranslator.ToWin32(drawerProps.Annotation.Properties.Color));

            if(drawerProps.Annotation.Properties.IsRotated)
            {
                int originX = drawerProps.Annotation.Properties.BoundingBox.Left;
                // for rotated reasons we want to move the text over if it is too small.
                for(int stringIndex = 3; stringIndex <= 5; stringIndex++)
                {
                    if(lines[stringIndex].Length == 0)
                    {
                        originX -= spacingBetweenLines;
                    }
                }
                for(int i = 0; i < 6; i++)
                {
                    int xOrigin = originX + (spacingBetweenLines * (6 - i));
                    GDI32.TextOutW(drawerProps.Handle, xOrigin, drawerProps.Annotation.Properties.BoundingBox.Top, lines[i], lines[i].Length);
                }
            }
            else
            {
                for(int i = 0; i < lines.Count; i++)
                {
                    int yOrigin = (drawerProps.Annotation.Properties.BoundingBox.Top + (spacingBetweenLines / 2)) + (spacingBetweenLines * i);
                    GDI32.TextOutW(drawerProps.Handle, drawerProps.Annotation.Properties.BoundingBox.Left, yOrigin, lines[i], lines[i].Length);
                }
            }

            GDI32.SetBkMode(drawerProps.Handle, prevBkMode);
            GDI32.SetTextColor(drawerProps.Handle, prevColor);
            GDI32.SelectObject(drawerProps.Handle, hfontPrevious);

            // The font is deleted only after the previous one has been selected back into the
            // context.
            GDI32.DeleteObject(hfont);

            return 0;
        }

        /// <summary>
        /// Creates a medical deficiency annotation font.
        /// </summary>
        private static IntPtr createMedicalDeficiencyFont(IntPtr hDC, bool rotated, List<string> lines, int DPI)
        {
            LOGFONT logFont = new LOGFONT();
            logFont.FaceName = MEDICAL_DEFICIENCY_FONT;
            logFont.PitchAndFamily = 0x10; // FF_DONTCARE
            // pickFontSize returns a negative height, which a LOGFONT reads as character height
            // rather than cell height.
            logFont.Height = pickFontSize(hDC, lines, DPI);
            // Orientation and escapement are in tenths of a degree; setting both keeps each glyph
            // turned with its baseline.
            logFont.Orientation = rotated ? 2700 : 0;
            logFont.Escapement = rotated ? 2700 : 0;
            logFont.Weight = (int)FontWeight.REGULAR;

            System.IntPtr lpxLogFont = IntPtr.Zero;
            try
            {
                // The structure is copied into unmanaged memory for CreateFontIndirect; the
                // finally block frees that copy on success and on the exception alike, while the
                // returned font handle belongs to the caller.
                lpxLogFont = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(logFont));
                System.Runtime.InteropServices.Marshal.StructureToPtr(logFont, lpxLogFont, true);

                System.IntPtr hfont = GDI32.CreateFontIndirect(lpxLogFont);
                if(hfont == System.IntPtr.Zero)
                {
                    throw new GDIException("Unable to create font: " + logFont.FaceName);
                }
                return hfont;
            }
            finally
            {
                if(lpxLogFont != System.IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(lpxLogFont);
                    lpxLogFont = System.IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Counts the non-empty lines, picks a starting height from DPI, finds the widest line at
        /// that height, then shrinks one unit at a time until that line fits the width limit.
        /// Returns the height negated, or -10 when every line is empty.
        /// </summary>
        private static int pickFontSize(IntPtr hDC, List<string> lines, int DPI)
        {
            int nStringCount = 0;
            foreach(string sLine in lines)
            {
                if(!string.IsNullOrEmpty(sLine))
                {
                    nStringCount++;
                }
            }

            // just in case all lines are empty
            if(nStringCount <= 0)
            {
                return -10;
            }

            // Example: DPI 200 with five non-empty lines gives a width limit of 250 and a starting
            // height of 100000 / 5000 + 1 = 21, all in integer division.
            int nMaxWidth = BASE_MR_WIDTH * DPI / 1000;
            int nSize = 500 * DPI / (nStringCount * 1000) + 1;

            LOGFONT fn = new LOGFONT();
            fn.Height = nSize;
            fn.FaceName = MEDICAL_DEFICIENCY_FONT;
            fn.PitchAndFamily = 0x10; // FF_DONTCARE
            fn.Weight = (int)FontWeight.REGULAR;

            IntPtr pSize = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(Size)));

            IntPtr hfontPrevious = IntPtr.Zero;

            string sLongestString = string.Empty;

            using(Font tempFont = Font.FromLogFont(fn))
            {
                // ToHfont creates a separate GDI handle that must be deleted; the cleanup below
                // selects the old font back first and then deletes that handle.
                IntPtr hfont = tempFont.ToHfont();
                hfontPrevious = GDI32.SelectObject(hDC, hfont);

                int maxExtent = 0;
                foreach(string s in lines)
                {
                    if(!GDI32.GetTextExtentPoint32(hDC, s, s.Length, pSize))
                    {
                        throw new GDIException("Unable to obtain text size.");
                    }

                    Size stSize = (Size)Marshal.PtrToStructure(pSize, typeof(Size));
                    // Strict comparison keeps the first of equally wide lines; the widest line is
                    // chosen once, at the starting height, and only it is measured while
                    // shrinking.
                    if(stSize.Width > maxExtent)
                    {
                        sLongestString = s;
                        maxExtent = stSize.Width;
                    }
                }

                //Clean up
                if(hfont != IntPtr.Zero)
                {
                    hfont = GDI32.SelectObject(hDC, hfontPrevious);
                    GDI32.DeleteObject(hfont);
                    hfontPrevious = IntPtr.Zero;
                    hfont = IntPtr.Zero;
                }
            }

            // When the line fits, break skips the cleanup and leaves that font selected; the block
            // after the loop restores the original font and deletes it. If nSize reaches zero,
            // every pass has already cleaned up.
            while(nSize > 0)
            {
                fn.Height = nSize;
                using(Font tempFont = Font.FromLogFont(fn))
                {
                    IntPtr hfont = tempFont.ToHfont();
                    hfontPrevious = GDI32.SelectObject(hDC, hfont);

                    if(!GDI32.GetTextExtentPoint32(hDC, sLongestString, sLongestString.Length, pSize))
                    {
                        throw new GDIException("Unable to obtain text size.");
                    }

                    Size stSize = (Size)Marshal.PtrToStructure(pSize, typeof(Size));
                    if(stSize.Width > nMaxWidth)
                    {
                        nSize--;
                    }
                    else
                    {
                        break;
                    }

                    //Clean up
                    if(hfont != IntPtr.Zero)
                    {
                        hfont = GDI32.SelectObject(hDC, hfontPrevious);
                        GDI32.DeleteObject(hfont);
                        hfontPrevious = IntPtr.Zero;
                        hfont = IntPtr.Zero;
                    }
                }
            }

            Marshal.FreeHGlobal(pSize);


            if(nSize < MINIMUM_FONTSIZE)
            {
                nSize = MINIMUM_FONTSIZE;
            }

            if(hfontPrevious != IntPtr.Zero)
            {
                GDI32.DeleteObject(GDI32.SelectObject(hDC, hfontPrevious));
                hfontPrevious = IntPtr.Zero;
            }

            return -nSize;
        }
    }
}
