/*
 * Static helpers that fill a PropertyBag only with meaningful values and turn an
 * ImageFormatOptions choice into ConversionProperties. The render helpers build a new properties
 * object on each call and set only its color mode and, for GetRenderOptions, its DPI. The class
 * keeps no state, so calls need no set-up and may come in any order.
 */
using System;
using Meldanix.Types;
using Meldanix.Public.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.DocumentComposition;

using Aspose.Words.Saving;
using Meldanix.Rendering.Convertors;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Utilty class for interfacing with the DocumentCompositionLibrary.
    /// </summary>
    public class DataUtility
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since every member is
        /// static.
        /// </summary>
        private DataUtility() { }

        /// <summary>
        /// Inserts a value into property bag 
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="key"></param>
        /// <param name="s"></param>
        public static void InsertIfValid(PropertyBag bag, string key, string s)
        {
            // A null or empty string is skipped, so any value already stored under key stays
            // unchanged.
            if (!string.IsNullOrEmpty(s))
                bag[key] = s;
        }

        /// <summary>
        /// Inserts a value into property bag 
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="key"></param>
        /// <param name="s"></param>
        public static void InsertIfValid(PropertyBag bag, string key, long s)
        {
            // Only values of 1 or more are written; 0 or -1 leaves the bag unchanged.
            if (s > 0)
                bag[key] = s;
        }

        /// <summary>
        /// Gets the render settings for an Image Option.
        /// </summary>
        /// <param name="imageFormatOptions">The image option</param>
        /// <returns>ConversionProperties</returns>
        public static ConversionProperties GetRenderOptions(ImageFormatOptions imageFormatOptions)
        {
            // A new object per call, so callers can change the result without affecting later
            // calls.
            ConversionProperties options = new ConversionProperties();

            // Each option picks a color mode and a DPI of 100, 200 or 300 for Low, Medium or High;
            // for example, GreyScaleMedium gives Grayscale at 200.
            switch (imageFormatOptions)
            {
                case ImageFormatOptions.GreyScaleLow:
                    options.ColorMode = ImageColorMode.Grayscale;
                    options.Dpi = 100;
                    break;
                case ImageFormatOptions.GreyScaleMedium:
                    options.ColorMode = ImageColorMode.Grayscale;
                    options.Dpi = 200;
                    break;
                case ImageFormatOptions.GreyScaleHigh:
                    options.ColorMode = ImageColorMode.Grayscale;
                    options.Dpi = 300;
                    break;
                // The Rgb options map to ImageColorMode.None and do not name a color mode of their
                // own.
                case ImageFormatOptions.RgbLow:
                    options.ColorMode = ImageColorMode.None;
                    options.Dpi = 100;
                    break;
                case ImageFormatOptions.RgbMedium:
                    options.ColorMode = ImageColorMode.None;
                    options.Dpi = 200;
                    break;
                case ImageFormatOptions.RgbHigh:
                    options.ColorMode = ImageColorMode.None;
                    options.Dpi = 300;
                    break;
                case ImageFormatOptions.BlackAndWhiteLow:
                    options.ColorMode = ImageColorMode.BlackAndWhite;
                    options.Dpi = 100;
                    break;
                case ImageFormatOptions.BlackAndWhiteMedium:
                    options.ColorMode = ImageColorMode.BlackAndWhite;
                    options.Dpi = 200;
                    break;
                case ImageFormatOptions.BlackAndWhiteHigh:
                    options.ColorMode = ImageColorMode.BlackAndWhite;
                    options.Dpi = 300;
                    break;
                default:
                    // Any value outside the nine listed cases, such as an integer cast to the
                    // enum, throws instead of returning defaults.
                    throw new ArgumentException("Unrecognized Image Options");
            }

            return options;
        }

        /// <summary>
        /// Gets black and white render settings.
        /// </summary>
        /// <returns>ConversionProperties</returns>
        public static ConversionProperties GetAsposeRenderOptionsBlackAndWhite()
        {
            // Only ColorMode is set here, so Dpi keeps the ConversionProperties default rather
            // than one of the values used above.
            return new ConversionProperties(){ ColorMode = ImageColorMode.BlackAndWhite };
        }
    }
}
