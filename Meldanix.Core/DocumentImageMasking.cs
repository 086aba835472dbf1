/*
 * Burns a document type's configured masks into one page image. ApplyMasksToPage saves the image
 * as a temporary TIFF stream. loadMasks turns the page's ImageMask entries into modifications,
 * after checking each mask's keyword condition against the document. The redaction renderer
 * applies them to that stream, and the result is read back into a new image, which is returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Drawing;
using Meldanix.Keywords;
using Meldanix.Rendering;

namespace Meldanix.Core
{
    internal class DocumentImageMasking
    {
        /// <summary>
        /// pageNumber only picks which masks apply; every mask is then placed on page 0 of the
        /// temporary stream.
        /// </summary>
        public static IImage ApplyMasksToPage(IImage image, Document doc, long pageNumber)
        {
            // save to a temp location
            ImageSaveProps imageSaveProperties = new ImageSaveProps()
            {
                FileName = TempFileStorage.GetFullTempFileName("tif"),
                FileType = ImageFileType.Tiff,
                CallerOwnsDisposal = true
            };

            using (FileStream stream = image.SaveToFileStream(imageSaveProperties))
            {
                // If no mask passes its condition, this list is empty, but the renderer is still
                // invoked on the stream.
                List<IImageModification> modifications = loadMasks(doc.DocumentType.ImageMasks.GetImageMaskForPage(pageNumber), doc);

                List<IImageModifications> iiModifications = new List<IImageModifications>(1);
                
                var ret = ImageModifications.GetModifications(pageNumber, stream, modifications);
                iiModifications.Add(ret);

                using (IRedactionRenderer redactionRenderer = RenderEngine.GetRedactionRenderer())
                {
                    redactionRenderer.ProcessRedactions(iiModifications, true, false, false);
                }

                using (iiModifications[0].StreamToBeModified)
                {
                    return Meldanix.Drawing.Image.FromStream(iiModifications[0].StreamToBeModified);
                }
            }
        }

        /// <summary>
        /// Masks whose KeyTypeID is zero or less are always applied. Others apply only when their
        /// keyword condition holds. Output keeps the order of the input masks.
        /// </summary>
        private static List<IImageModification> loadMasks(IEnumerable<ImageMask> imagemasks, Document doc)
        {
            List<IImageModification> ret = new List<IImageModification>();
            foreach (ImageMask imageMask in imagemasks)
            {
                IImageModification mod = ImageModification.GetModification();

                bool useMask = false;

                // is a keyword type specified?
                if (imageMask.KeyTypeID > 0)
                {
                    IEnumerable<Keyword> keywords = null;

                    // With this flag, KeyTypeID only needs to be positive. The keyword type
                    // actually read is the system TimeTraceDate type.
                    if (imageMask.Flags.IsFlagSet(ImageMaskFlags.UseDateKeywordType))
                    {
                        // This is a hack to allow for getting the document dated creation date keyword type
                        KeywordType systemDocDateTypeDT = KeywordType.GetSystemKeywordType(doc.Session.DataSourceName, SystemKeywordTypes.TimeTraceDate);
                        if (systemDocDateTypeDT != null)
                        {
                            keywords = doc.GetKeywordsOfType(KeywordType.FromID(doc.Session.DataSourceName, systemDocDateTypeDT.ID));
                        }
                    }
                    else
                    {
                        keywords = doc.GetKeywordsOfType(KeywordType.FromID(doc.Session.DataSourceName, imageMask.KeyTypeID));
                    }

                    bool hasKeyword = keywords.Count() > 0;
                    // All is true on an empty sequence, so zero keywords gives hasKeyword false
                    // and hasBlankKeyword true; missing also counts as blank.
                    bool hasBlankKeyword = keywords.All(k => k.IsBlank);

                    // hide if the keyword is missing or blank
                    if (imageMask.Flags.IsFlagSet(ImageMaskFlags.ShowIfKeywordMissing) && (!hasKeyword || hasBlankKeyword))
                    {
                        // The missing check runs first. If that flag is set but a non-blank value
                        // exists, control falls through to the match checks.
                        useMask = true;
                    }
                    // show if the keyword has a value
                    else if ((imageMask.Flags.IsFlagSet(ImageMaskFlags.ShowIfValueMatches) || imageMask.Flags.IsFlagSet(ImageMaskFlags.ShowIfValueDoesNotMatch)) && (hasKeyword && !hasBlankKeyword))
                    {
                        // do they match?
                        if (imageMask.Flags.IsFlagSet(ImageMaskFlags.ShowIfValueMatches) && StringUtils.IsNotNullOrEmpty(imageMask.KeyValue))
                        {
                            bool matches = false;
                            foreach (Keyword keyword in keywords)
                            {
                                // Uses exact, case-sensitive string equality on the normalized
                                // value; one equal keyword is enough.
                                if (keyword.GetNormalizedString().Equals(imageMask.KeyValue))
                                {
                                    matches = true;
                                    break;
                                }
                            }
                            if (matches)
                            {
                                useMask = true;
                            }
                        }
                        else if (imageMask.Flags.IsFlagSet(ImageMaskFlags.ShowIfValueDoesNotMatch))
                        {
                            // Reached when ShowIfValueMatches is unset or KeyValue is null or
                            // empty. The mask applies only if no keyword equals KeyValue.
                            useMask = !keywords.Any(k => k.GetNormalizedString().Equals(imageMask.KeyValue));
                        }
                    }
                }
                else
                {
                    useMask = true;
                }

                if (useMask)
                {
                    mod.Properties.Flavor = getMaskFlavor(imageMask, ref mod);
                    mod.Properties.IsDocumentMask = true;
                    // Size comes from edge differences: Left 10, Top 20, Right 110, Bottom 70
                    // gives a 100 by 50 rectangle at (10, 20).
                    mod.Properties.Location = new Rectangle(Convert.ToInt32(imageMask.Left), Convert.ToInt32(imageMask.Top), Convert.ToInt32(imageMask.Right - imageMask.Left), Convert.ToInt32(imageMask.Bottom - imageMask.Top));
                    mod.Properties.Page = 0;
                    ret.Add(mod);
                }
            }

            return ret;
        }

        /// <summary>
        /// Flags are tested Black, White, Yellow in that order, so Black wins when several are set,
        /// and no colour flag falls back to black fill. Only Yellow alters mod, by setting its
        /// markup colour.
        /// </summary>
        private static RedactionFlavor getMaskFlavor(ImageMask imagemask, ref IImageModification mod)
        {
            if(imagemask.Flags.IsFlagSet(ImageMaskFlags.Black))
            {
                return RedactionFlavor.FillInBlack;
            }
            else if(imagemask.Flags.IsFlagSet(ImageMaskFlags.White))
            {
                return RedactionFlavor.FillInWhite;
            }
            else if(imagemask.Flags.IsFlagSet(ImageMaskFlags.Yellow))
            {
                mod.Properties.MarkupColor = dotNetColorToWin32Color(Color.Yellow);
                return RedactionFlavor.Markup;
            }
            else
            {
                // Default
                return RedactionFlavor.FillInBlack;
            }
        }

        /// <summary>
        /// Swaps the red and blue byte positions and sets full alpha. Yellow (0xFFFFFF00) becomes
        /// FromArgb(0x00, 0xFF, 0xFF), i.e. 0xFF00FFFF, returned as the negative int -16711681
        /// widened to long.
        /// </summary>
        private static long dotNetColorToWin32Color(Color color)
        {
            // Obtain as an int
            long colorOrg = color.ToArgb();

            // Bitshift Blue and Red
            long red = (colorOrg & 0xFF0000) >> 16;
            // blue takes bits 8 to 15 of the ARGB value, which are passed on unchanged as the
            // green argument.
            long blue = (colorOrg & 0xFF00) >> 8;

            // Actually destined to be a System.Int32, so cast it as such
            return Convert.ToInt64(System.Drawing.Color.FromArgb((int)colorOrg & 0xFF, (int)blue, (int)red).ToArgb());
        }    
    }
}
