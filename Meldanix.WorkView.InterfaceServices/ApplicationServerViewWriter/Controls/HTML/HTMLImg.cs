/*
 * Defines img elements that render as void tags with alt and src attributes, and a variant whose
 * src is held as a plain string. A helper names an image's format.
 */
using System;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLImg : HTMLVoidElement
    {
        /// <summary>
        ///     default constructor
        /// </summary>
        public HTMLImg ()
            : base ("img")
        {
        }

        #region Properties

        /// <summary>
        ///     Alt text when the image file could not be displayed
        /// </summary>
        public string Alt
        {
            get => getAttributeValue<string>("alt");
            set => setAttributeValue("alt", value);
        }

        /// <summary>
        ///     The URI of the image file
        /// </summary>
        public Uri Source
        {
            // Stored as a Uri under "src"; RenderAttributes writes it through ToString.
            get => getAttributeValue<Uri>("src");
            set => setAttributeValue("src", value);
        }

        #endregion Properties
    }

    public class HTMLImgBase64 : HTMLImg
    {
        public HTMLImgBase64 ()
        {
        }

        #region Properties

        /// <summary>
        /// Hides the Uri-typed Source but shares the same "src" key, so either property overwrites
        /// what the other one set.
        /// </summary>
        public new string Source
        {
            get => getAttributeValue<string> ("src");
            set => setAttributeValue ("src", value);
        }

        #endregion Properties

        /// <summary>
        /// Compares the image's RawFormat with each known ImageFormat in turn and returns a
        /// lower-case subtype such as "png" or "x-icon", the form used after "image/" in a MIME
        /// type. An unmatched format returns an empty string, and a null image throws.
        /// </summary>
        public static string GetImageFileType(System.Drawing.Image img)
        {
            string extension = String.Empty;

            // The first match wins. ImageFormat equality compares format GUIDs, so at most one
            // branch can match.
            if (System.Drawing.Imaging.ImageFormat.Bmp.Equals (img.RawFormat))
            {
                extension = "bmp";
            }
            else if (System.Drawing.Imaging.ImageFormat.Emf.Equals (img.RawFormat))
            {
                extension = "x-emf";
            }
            else if (System.Drawing.Imaging.ImageFormat.Exif.Equals (img.RawFormat))
            {
                extension = "exif";
            }
            else if (System.Drawing.Imaging.ImageFormat.Gif.Equals (img.RawFormat))
            {
                extension = "gif";
            }
            else if (System.Drawing.Imaging.ImageFormat.Icon.Equals (img.RawFormat))
            {
                extension = "x-icon";
            }
            else if (System.Drawing.Imaging.ImageFormat.Jpeg.Equals (img.RawFormat))
            {
                extension = "jpeg";
            }
            else if (System.Drawing.Imaging.ImageFormat.Png.Equals (img.RawFormat))
            {
                extension = "png";
            }
            else if (System.Drawing.Imaging.ImageFormat.Tiff.Equals (img.RawFormat))
            {
                extension = "tiff";
            }
            else if (System.Drawing.Imaging.ImageFormat.Wmf.Equals (img.RawFormat))
            {
                extension = "x-wmf";
            }

            return extension;
        }
    }
}
