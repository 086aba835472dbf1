using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Meldanix.Drawing
{
    internal class RedactionRenderer : IRedactionRenderer, IDisposable
    {
        /// <summary>
        /// Index passed to GetDeviceCaps to read the display's bits per pixel.
        /// </summary>
        public const int DeviceCapsBitsPerPixelIndex = 12;
        /// <summary>
        /// Used when the bitmap header has no resolution on either axis.
        /// </summary>
        private const int DEFAULT_DPI = 96;
        /// <summary>
        /// User PenSyle expects hard-coded value.
        /// </summary>
        public const int PENSTYLE = 0;

        public string TempDirectory
        {
            get
            {
                // Lookup order is an explicitly set value, then ONBASETEMP, then TEMP. While the
                // result is null or empty, the environment is read again on every get.
                if (string.IsNullOrEmpty(_tempDirectory))
                {
                    _tempDirectory = Environment.GetEnvironmentVariable("ONBASETEMP");
                    if (string.IsNullOrEmpty(_tempDirectory))
                    {
                        _tempDirectory = Environment.GetEnvironmentVariable("TEMP");
                    }
                }

                return _tempDirectory;
            }
            set
            {
                // Setting null or an empty string restores the environment lookup.
                _tempDirectory = value;
            }
        }

        /// <summary>
        /// Passed to the saved image as CallerOwnsDisposal for each temporary file.
        /// </summary>
        public bool OwnTempFileDisposal { get; set; }

        private string _tempDirectory = string.Empty;

        internal static IRedactionRenderer GetRedactionRenderer()
        {
            return new RedactionRenderer();
        }

        private RedactionRenderer()
        {
        }
        /// <summary>
        /// The extension is used only to build the temporary file name, so keep it matching
        /// SaveFormat.
        /// </summary>
        public ImageFileType SaveFormat { get; set; } = ImageFileType.OBTiff;
        public string SaveFormatExtension { get; set; } = "tif";
        /// <summary>
        /// Always returns true, and failures surface as exceptions. One pair of DCs and one bitmap
        /// handle are shared across every page and released in the finally block.
        /// </summary>
        public bool ProcessRedactions(List<IImageModifications> modifications, bool useColor, bool convertRedactionToBitonal = false, bool fromUnity = false)
        {
            bool returnValue = true;
            IntPtr hDCIndependentOut = IntPtr.Zero;
            IntPtr hOutParamCompat1OutDcRecievesBitmap = IntPtr.Zero;
            IntPtr bitmapToDrawAllModificationsToAndExportFromThisFunc = IntPtr.Zero;
            try
            {
                RedactionUtilities.CreateDCs(out hDCIndependentOut, out hOutParamCompat1OutDcRecievesBitmap);
                var modPred = new Predicate<IImageModification>((mod) => { return mod.Properties.IsRedaction; });
                // Computed once across all pages, so a redaction on any page causes colour pages
                // to be dithered when going bitonal.
                var anyRedactions = modifications.Exists(new Predicate<IImageModifications>((mods) => { return mods.Modifications.Exists(modPred); }));
                foreach (var imageAndAssociatedMods in modifications)
                {
                    processMods(imageAndAssociatedMods, ref bitmapToDrawAllModificationsToAndExportFromThisFunc, hDCIndependentOut, hOutParamCompat1OutDcRecievesBitmap, anyRedactions, convertRedactionToBitonal, useColor, fromUnity);
                }
            }
            finally
            {
                // The bitmap is released before the DCs.
                RedactionUtilities.DeleteObject(bitmapToDrawAllModificationsToAndExportFromThisFunc);
                RedactionUtilities.DeleteDeviceContext(hOutParamCompat1OutDcRecievesBitmap);
                RedactionUtilities.DeleteDeviceContext(hDCIndependentOut);
            }
            return returnValue;
        }

        /// <summary>
        /// This function handles making DC's, marking up the image, and ensuring the image is the original type when we are done.
        /// FIRST HALF OF FUNC : 
        ///     We apply the image mods first since those can drastically change pixel size and bpp - Which we need the bits of the image to come back down to a raster op of the same
        ///         Bpp and pixel dimensions.
        /// SECOND HALF OF FUNC:
        ///     Once we have done that we can safely convert back to the original images bpp and restore not degraded pixel dimension resolution and apply regular redactions since they are
        ///         are the same bpp as the original at that point.
        /// </summary>
        /// <param name="imageAndAssociatedMods"></param>
        /// <param name="bitmap"></param>
        /// <param name="hOutParamIndependentDisplayDc"></param>
        /// <param name="useColor"></param>
        /// <returns></returns>
        private IntPtr processMods(IImageModifications imageAndAssociatedMods, ref IntPtr bitmap, IntPtr hOutParamIndependentDisplayDc, IntPtr hOutParamCompat1OutDcRecievesBitmap, bool areAnyRedactionsPending, bool convertRedactionToBitonal, bool useColor, bool fromUnity)
        {
            IntPtr hOldBmpInDc;
            BITMAPINFOHEADER header;
            BITMAPINFO info;
            List<IImageModification> allMods;
            using (var origImg = getImageFromMod(imageAndAssociatedMods))
            {
                // Selects the page bitmap into the memory DC. The handle is passed by ref because
                // it is replaced for each page.
                bitmap = RedactionUtilities.LoadHandles(hOutParamIndependentDisplayDc, hOutParamCompat1OutDcRecievesBitmap, out hOldBmpInDc, bitmap, out header, out info, origImg);
                //RenderPage here because image mod operations, such as crop can possibly drastically change the bitmap which would lead to the rest of processing not unloading correctly.
                var rect = new Rectangle(0, 0, info.Header.Width, info.Header.Height);
                // Drawn before the image mods, because they can change the image's size and depth,
                // and the DC must first hold the page as loaded.
                RedactionUtilities.RenderPage(origImg, hOutParamCompat1OutDcRecievesBitmap, rect, rect);
                // prepare the image modifications
                allMods = imageAndAssociatedMods.Modifications;
                // isolate the document image mods
                var imageMods = RedactionUtilities.Split(allMods, RedactionUtilities.IsImageStyle);

                // These mods affect the image and need to be isolated so as not to promote our image before applying other regular redactions unnecesairly
                // The allMods list contains ALL mods whether image mods or not, so image only mods are graduated from the allMods list to renderNotHQ
                // the remaining mods are added to renderAfterPromoteMods and logic continues from there.
                if (imageMods.Count > 0 && origImg.CurrentBitsPerPixel != BitDepth.TwentyFourBitsPerPixel)
                {
                    // Promotion is paid for only when there are image mods to merge.
                    origImg.PromoteTo24Bits();
                }

                foreach (var mod in imageMods)
                {
                    renderIntoDC(hOutParamCompat1OutDcRecievesBitmap, origImg, mod, ref header, ref info, useColor, fromUnity);
                }
            }

            // at this point ALL image mods are gone from the list
            // continue on and draw remaining mods to the bitmap DC, that was promoted, in the first using block of the IImage from the stream containing the bitmap
            foreach (var mod in allMods)
            {
                // These calls get a null image, so any flavor that needs the page image must have
                // been split out above.
                renderIntoDC(hOutParamCompat1OutDcRecievesBitmap, null, mod, ref header, ref info, useColor, fromUnity);
            }

            // We've merged our 24 bpp image so let's switch back to our original 1bpp, but this time RAW regarding resolution
            // and pixel dimensions not just image mods of the DC we were earlier applying to. This allows includes redactions in our modification bits.
            // Store it as tag modifications if we change down bits, and save it to a stream and update the users stream.
            // Put the DC's original bitmap back so the page bitmap is no longer selected.
            GDI32.SelectObject(hOutParamCompat1OutDcRecievesBitmap, hOldBmpInDc);
            using (var resultImg = Image.FromBitmap(bitmap))
            {
                // save our bits
                prepareForStorage(resultImg, ref bitmap, ref header, ref info, hOutParamIndependentDisplayDc, areAnyRedactionsPending, convertRedactionToBitonal, useColor);
                // For example, "<TempDirectory>/<new GUID>.tif" with the default extension.
                var filename = Path.Combine(TempDirectory, System.Guid.NewGuid().ToString() + "." + SaveFormatExtension);
                ImageSaveProps props = new ImageSaveProps()
                {
                    FileName = filename,
                    FileType = SaveFormat,
                    JPEGTIFFSystemSetting = false,
                    CallerOwnsDisposal = OwnTempFileDisposal
                };
                // The original stream was already disposed in getImageFromMod, so replacing it
                // loses nothing.
                imageAndAssociatedMods.StreamToBeModified = resultImg.SaveToFileStream(props);
            }
            return hOldBmpInDc;
        }

        private static void prepareForStorage(IImage modifiedImage, ref IntPtr hBitmap, ref BITMAPINFOHEADER header, ref BITMAPINFO info, IntPtr hDCDisplay, bool areAnyRedactionsPending, bool convertRedactionToBitonal, bool useColor)
        {
            // The image now holds the pixels. Zeroing the handle keeps the finally block in
            // ProcessRedactions from deleting it again.
            RedactionUtilities.DeleteObject(hBitmap);
            hBitmap = IntPtr.Zero;
            // if the display is depth 32 we need to convert cmyk to rgb before proceeding to potentially cmyk sensitive conversions to bit depth
            if (GDI32.GetDeviceCaps(hDCDisplay, DeviceCapsBitsPerPixelIndex) == 32)
            {
                Utils.CastToImage(modifiedImage).TryCMYKToRGB();
            }

            // The non-short-circuit | and & give the same result as || and && here, because both
            // sides are plain bools.
            var convertAllToBitonalNow = !useColor | convertRedactionToBitonal;
            var isModifiedImage1Bpp = modifiedImage.CurrentBitsPerPixel == BitDepth.OneBitPerPixel;

            var isSourceImage1Bpp = info.Header.BitCount == 1;
            var isSourceImageColorDepth = info.Header.BitCount > 1;
            var hasThereBeenPendingRedactions = isSourceImageColorDepth & areAnyRedactionsPending;
            // If the image is going back to 1 bit per pixel, perform final 32-bit -> 1-bit dither now.
            if (convertAllToBitonalNow && (isSourceImage1Bpp && !isModifiedImage1Bpp || hasThereBeenPendingRedactions))
            {
                modifiedImage.DitherBayerMono();
                // Both header copies are kept in step so later reads see 1bpp.
                info.Header.BitCount = 1;
                header.BitCount = 1;
            }
            // The larger axis is applied to both, so 200 and 100 become 200 and 200. Zero on both
            // axes falls back to DEFAULT_DPI.
            var dpi = Math.Max(header.XPelsPerMeter, header.YPelsPerMeter);
            if (dpi == 0)
            {
                dpi = DEFAULT_DPI;
            }
            modifiedImage.SetDPI(dpi, dpi);
        }

        private static IImage getImageFromMod(IImageModifications imageAndAssociatedMods)
        {
            // The source stream is disposed when this returns, so callers must not read it again.
            using (imageAndAssociatedMods.StreamToBeModified)
            {
                return Image.FromStream(imageAndAssociatedMods.StreamToBeModified);
            }
        }

        private static void renderIntoDC(IntPtr hDrawDC, IImage? image, IImageModification mod, ref BITMAPINFOHEADER header, ref BITMAPINFO info, bool useColor, bool fromUnity)
        {
            // Every flavor needs a Location, including Bitmap, which gets a zero-sized one.
            if (!mod.Properties.Location.HasValue)
                throw new InvalidOperationException("ImageModification without Rectangle set.");
            var conversionRect = RedactionUtilities.ConvertModificationRectangleToPixels(mod.Properties.Metric, header, mod.Properties.Location.Value);
            // Example: (400, 600, 200, 100) becomes (200, 300, 100, 50), and text keeps its size
            // as (200, 300, 200, 100). Integer division truncates, so 101 becomes 50.
            if ((info.Header.BitCount > 1 || fromUnity) && !mod.Properties.IsRedaction && !mod.Properties.IsDocumentMask && !mod.Properties.IsHighlight) //if it is not a redaction from DB, or from DC's then we need to divide this rectangle in half for pixel dimensions of not a true bitmap sized image
            {
                conversionRect.X = conversionRect.X / 2;
                conversionRect.Y = conversionRect.Y / 2;
                if (mod.Properties.Flavor != RedactionFlavor.MarkupText) // 1/4th all redactions except text
                {
                    conversionRect.Width = conversionRect.Width / 2;
                    conversionRect.Height = conversionRect.Height / 2;
                }
            }
            // This overwrites any caller value with the page header's pels-per-metre figures.
            mod.Properties.DocDpiX = header.XPelsPerMeter;
            mod.Properties.DocDpiY = header.YPelsPerMeter;
            renderModification(image, hDrawDC, conversionRect, mod);
        }

        /// <summary>
        /// given an image, redactions mods and the handle to the cDC outwhich we are rendering them.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="targetDC"></param>
        /// <param name="rect"></param>
        /// <param name="mod"></param>
        private static void renderModification(IImage? target, IntPtr targetDC, Rectangle rect, IImageModification mod)
        {
            // Starts at -1 so that paths which report no result, such as image markup or empty
            // text, pass the zero check below.
            var graphic = -1;
            IntPtr fontHandle = IntPtr.Zero;
            try
            {
                // These colours stay set on the DC for every later modification on the same page.
                GDI32.SetBkColor(targetDC, (uint)ColorTranslator.ToWin32(SystemColors.AppWorkspace));
                GDI32.SetTextColor(targetDC, (uint)ColorTranslator.ToWin32(SystemColors.HighlightText));
                var flavor = mod.Properties.Flavor;
                switch (flavor)
                {
                    case RedactionFlavor.CheckMark:
                    case RedactionFlavor.FreeHand:
                    case RedactionFlavor.Bitmap:
                        rect = markupRecievedAsImage(target, targetDC, rect, mod);
                        break;
                    case RedactionFlavor.RedactionBlack:
                        var redactionBlackBrush = GDI32.GetStockObject((int)StockObject.Black_Brush);
                        var rectBlackRed = RECT.FromRectangle(rect);
                        // Stock brushes are not deleted. FillRect returns zero on failure.
                        graphic = User32.FillRect(targetDC, ref rectBlackRed, redactionBlackBrush);
                        break;
                    case RedactionFlavor.MarkupHighlight:
                        graphic = Utils.DrawHighlight(targetDC, ColorTranslator.ToWin32(Utils.GetNetColorForWin32ColorRef(mod.Properties.MarkupColor, 255)), rect, (GDIRasterOpCode)(mod.Properties.IsOpaque ? 13369376 : 8913094));
                        break;
                    case RedactionFlavor.RedactionWhite:
                        var redactionWhiteBrush = GDI32.GetStockObject((int)StockObject.White_Brush);
                        var rectWhiteRed = RECT.FromRectangle(rect);
                        graphic = User32.FillRect(targetDC, ref rectWhiteRed, redactionWhiteBrush);
                        break;
                    case RedactionFlavor.MarkupArrow:
                        graphic = Utils.DrawArrow(targetDC, RedactionRenderer.PENSTYLE, mod.Properties.PenWidth, (int)mod.Properties.MarkupColor, rect, mod.Properties.Backwards);
                        break;
                    case RedactionFlavor.MarkupEllipse:
                        graphic = Utils.DrawEllipse(targetDC, RedactionRenderer.PENSTYLE, mod.Properties.PenWidth, (int)mod.Properties.MarkupColor, rect);
                        break;
                    case RedactionFlavor.MarkupLine:
                        graphic = Utils.DrawLine(targetDC, mod.Properties.PenStyle, mod.Properties.PenWidth, (int)mod.Properties.MarkupColor, rect);
                        break;
                    case RedactionFlavor.MarkupRevision:
                        // Empty or null text draws nothing and raises no error.
                        if (!string.IsNullOrEmpty(mod.Properties.MarkupRevision))
                        {
                            // The font handle is released in the finally block. When no font was
                            // made, the handle is zero.
                            RedactionUtilities.GenerateHFONT(mod, ref fontHandle);
                            graphic = Utils.DrawText(targetDC, mod.Properties.MarkupRevision, mod.Properties.MarkupTextFontColor, fontHandle, rect, true);
                        }
                        break;
                    case RedactionFlavor.MarkupText:
                        if (!string.IsNullOrEmpty(mod.Properties.MarkupText))
                        {
                            RedactionUtilities.GenerateHFONT(mod, ref fontHandle);
                            graphic = Utils.DrawText(targetDC, mod.Properties.MarkupText, mod.Properties.MarkupTextFontColor, fontHandle, rect, false);
                        }
                        break;
                    case RedactionFlavor.ColorRectangle:
                        // The brush is never selected into the DC, so it can be deleted straight
                        // after the fill.
                        var colorRectBrush = GDI32.CreateSolidBrush((uint)mod.Properties.MarkupColor);
                        var colorRect = RECT.FromRectangle(rect);
                        graphic = User32.FillRect(targetDC, ref colorRect, colorRectBrush);
                        GDI32.DeleteObject(colorRectBrush);
                        break;

                    default:
                        throw new InvalidOperationException("Invalid modification flavor: " + flavor);
                }

                // Zero from any drawing helper means the draw failed.
                if (graphic == 0)
                {
                    throw new InvalidOperationException("Failed to draw modification on document image");
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                RedactionUtilities.DeleteObject(fontHandle);//if we created a font, we created a real object
            }
        }

        private static Rectangle markupRecievedAsImage(IImage? target, IntPtr targetDC, Rectangle rect, IImageModification mod)
        {
            // Bitmap, CheckMark and FreeHand mods must carry a markup stream.
            Guard.VerifyArgumentNotNull<Stream>(mod.MarkupStream, "MarkupBitmapStream");
            var postProcess = true;
            // The markup stream is disposed here, so this modification cannot be drawn again.
            using (mod.MarkupStream)
            {
                using (var markup = Image.FromStream(mod.MarkupStream))
                {
                    if (rect.Width > 0 && rect.Height > 0)//if 0 everything would disappear, because a redaction can intentionally be saved at bitmap size 0,0.
                    {
                        markup.Resize(ResizeMethod.Resize, rect.Width, rect.Height); //then we rebuild the image into windows so it can be 24bpp, etc for merging
                    }

                    // A 1bpp target is promoted so that colour markup can merge into it.
                    if (target.CurrentBitsPerPixel == BitDepth.OneBitPerPixel)
                    { // as mentioned above we have to rebuild here or anything done to an image in the first bit of func would be removed
                        target.PromoteTo24Bits();
                    }
                    // merge clears postProcess when it drew straight onto the DC.
                    rect = merge(target, rect, markup, targetDC, ref postProcess);
                }
            }
            if (!postProcess)
            {
                return rect;
            }

            var header = target.GetBitmapInfoHeader();
            // our image is alive fix it
            target.RenderToDevice(targetDC, 0, 0, header.Width, header.Height);
            return rect;
        }

        /// <summary>
        /// Does the work to determine the best way to merge images, based on formats
        /// Sets a flag called post process in the case where we don't believe we need
        /// to do additional work than what is done here.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="rect"></param>
        /// <param name="markup"></param>
        /// <param name="targetDC"></param>
        /// <param name="postProcess"></param>
        /// <returns></returns>
        private static Rectangle merge(IImage target, Rectangle rect, IImage markup, IntPtr targetDC, ref bool postProcess)
        {
            // in the event we pass markup that is 32 bits per pixel, we will memcpy overwrite the pixels on the target.
            // This will cause promotion of the target to 24bpp if it currently is not 24bpp.
            // It should be noted that this will cause a drastic performance issue as promotion 1=>24 bits per pixel and/or
            // 8bpp => 24 bpp requires work and memcpy all the image over.
            if (markup.CurrentBitsPerPixel == BitDepth.ThirtyTwoBitsPerPixel)
            {
                // Alpha merge works on 24bpp pixels held in image memory.
                if (target.CurrentBitsPerPixel != BitDepth.TwentyFourBitsPerPixel)
                {
                    target.PromoteTo24Bits();
                }
                target.MergeImageAlpha(markup, rect.Left, rect.Top, 0);
            }
            else//otherwise we can flex logic to more efficient renderers for higher performance
            {
                var markupClassType = Utils.CastToImage(markup);
                var transparencyColor = markupClassType.GetTransparencyColor();
                // A negative value means the markup has no transparent colour. Otherwise the
                // markup is drawn directly to the DC, and the image re-render is skipped.
                if (transparencyColor >= 0)
                {
                    markupClassType.DisplayTransparent(targetDC, rect.Left, rect.Top, rect.Width, rect.Height, transparencyColor);
                    postProcess = false;
                    return rect;
                }
                target.MergeImage(markup, ImageOperation.And, rect.Left, rect.Top);
            }
            return rect;
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Holds no resources of its own. DCs and bitmaps are released within each
        /// ProcessRedactions call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
