using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning.Imaging
{
    /// <summary>
    /// An image encoder that uses GDI+ for encoding in and out of varying image formats.
    /// </summary>
    public sealed class GdiImageEncoder : IImageEncoder<Stream>, IImageEncoder<Image>
    {
        /// <summary>
        /// A function that chooses an ImageCodecInfo.
        /// </summary>
        /// <param name="image">The image to encode.</param>
        /// <returns>The codec to use to encode the image.</returns>
        public delegate ImageCodecInfo CodecChooser(Image image);

        /// <summary>
        /// The chooser to use for encoding.
        /// </summary>
        readonly CodecChooser _chooser;
        
        /// <summary>
        /// Initializes a new instance of the GdiImageEncoder class.
        /// </summary>
        /// <param name="simpleChooser">A method that always chooses the same codec.</param>
        public GdiImageEncoder(Func<ImageCodecInfo> simpleChooser)
            : this((Image image) => simpleChooser())
        {
            // The delegate is only called later, so a null chooser would otherwise surface only at
            // the first Put.
            RContract.RequiresNotNull(simpleChooser, nameof(simpleChooser));
        }

        /// <summary>
        /// Initializes a new instance of the GdiImageEncoder class.
        /// </summary>
        /// <param name="chooser">A method that chooses an encoder for the supplied image.</param>
        public GdiImageEncoder(CodecChooser chooser)
        {
            RContract.RequiresNotNull(chooser, nameof(chooser));

            _chooser = chooser;
        }

        /// <summary>
        /// Reads one ordinal image together with it's associated context from <paramref name="source"/>
        /// and writes it to <paramref name="target"/>.
        /// </summary>
        /// <param name="source">A stream containing the image bytes.</param>
        /// <param name="target">A stream to receive the encoded image bytes.</param>
        /// <param name="quality">The quality of target encoded data.</param>
        /// <returns>A summary of the encoding operation.</returns>
        /// <exception cref="ArgumentNullException">source</exception>
        /// <exception cref="ArgumentNullException">target</exception>
        public ImageEncoderResult Put(Stream source, Stream target, Percent quality)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // GDI+ needs the stream left open for the life of an image read from it, so the image
            // is disposed before this method returns and the source stream must stay open until
            // then.
            using (var image = Image.FromStream(source))
            {
                return Put(image, target, quality);
            }
        }

        /// <summary>
        /// Puts the specified image.
        /// </summary>
        /// <param name="image">The source image to encode.</param>
        /// <param name="target">A stream to receive the encoded image bytes.</param>
        /// <param name="quality">The quality of target encoded data.</param>
        /// <returns>A summary of the encoding operation.</returns>
        /// <exception cref="ArgumentNullException">image</exception>
        /// <exception cref="ArgumentNullException">target</exception>
        public ImageEncoderResult Put(Image image, Stream target, Percent quality)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (!target.CanWrite)
                throw new ArgumentException("The target must be writable.", nameof(target));

            // The chooser sees the image and may pick a different codec for each image.
            var codec = _chooser(image);

            // Formats with no matching decoder map through the "image/unknown" MIME type.
            var sourceFormat = FileFormat.FromMimeType(image.RawFormat.ToMimeType());
            var targetFormat = FileFormat.FromMimeType(codec.MimeType);

            // Compression follows the pixel format, with CCITT4 only for 1 bpp; codecs that do not
            // use this parameter may ignore it.
            var compression = image.DetermineCompression();

            string compressionDescription;
            using (var encoderParameters = new EncoderParameters(2))
            {
                encoderParameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)compression);
                // Quality goes in as an Int32, so a fractional percentage such as 87.5 is rounded.
                encoderParameters.Param[1] = new EncoderParameter(Encoder.Quality, Convert.ToInt32(quality.Value));
                
                image.Save(target, codec, encoderParameters);
                
                compressionDescription = GetType().Name + " with " + codec.CodecName;
                // The quality suffix is added only below 100 percent.
                if ((double)quality < 100)
                    compressionDescription += $" @ {quality}";
            }

            return new ImageEncoderResult
                   {
                       SourceFormat = sourceFormat,
                       TargetFormat = targetFormat,
                       TargetCompression = targetFormat == FileFormat.Jpeg ? CompressionType.Lossy : CompressionType.LossLess,
                       CompressionDescription = compressionDescription
                   };
        }
    }
}
