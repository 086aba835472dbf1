/*
 * Writes a sequence of images as the pages of one multi-page TIFF using GDI+. The stream overload
 * decodes each stream lazily and hands ownership of the decoded images to the internal Put, while
 * the image overload leaves disposal to the caller. The internal Put saves the first image with
 * the MultiFrame flag, appends each later image to it with SaveAdd and the FrameDimensionPage
 * flag, then closes the file with a Flush SaveAdd, so the first image must stay alive until the
 * flush. The result reports one source format only when all inputs share it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning.Imaging
{
    /// <summary>
    /// An image encoder that uses GDI+ to write several images into a single multi-page TIFF.
    /// </summary>
    public sealed class GdiMultiImageEncoder : 
        IImageEncoder<IEnumerable<Image>>,
        IImageEncoder<IEnumerable<Stream>>
    {
        /// <summary>
        /// Initializes a new instance of the GdiMultiImageEncoder class.
        /// </summary>
        public GdiMultiImageEncoder()
        { }

        public ImageEncoderResult Put(IEnumerable<Stream> sources, Stream target, Percent quality)
        {
            RContract.RequiresNotNull(sources, nameof(sources));
            RContract.RequiresNotNull(target, nameof(target));

            // Select is lazy, so each stream is decoded only when the loop reaches it;
            // takeOwnership true makes the encoder dispose every decoded image, including ones
            // decoded before a failure.
            return this.Put(sources.Select(source => Image.FromStream(source)), target, takeOwnership: true);
        }
        
        public ImageEncoderResult Put(IEnumerable<Image> sources, Stream target, Percent quality)
        {
            RContract.RequiresNotNull(sources, nameof(sources));
            RContract.RequiresNotNull(target, nameof(target));
            
            // With takeOwnership false the encoder disposes none of the caller's images.
            return Put(sources, target, takeOwnership: false);
        }

        /// <summary>
        /// Puts the specified images.
        /// </summary>
        /// <param name="images">The images.</param>
        /// <param name="target">The target.</param>
        /// <param name="takeOwnership">whether to dispose the images</param>
        /// <returns>A summary of the encoding operation.</returns>
        /// <exception cref="System.ArgumentNullException">images
        /// or
        /// target</exception>
        /// <exception cref="System.ArgumentException">target is not writable</exception>
        /// <exception cref="ArgumentException">Need at least one image. - images</exception>
        internal ImageEncoderResult Put(IEnumerable<Image> images, Stream target, bool takeOwnership)
        {
            if (images == null)
                throw new ArgumentNullException(nameof(images));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (!target.CanWrite)
                throw new ArgumentException("The target must be writable.", nameof(target));

            // The quality passed to either public overload is not forwarded; every frame is
            // written with quality fixed at 100.
            var quality = new Percent(100.0);
            
            var tiffCodec = DrawingExtensions.GetCodecForTiff();

            // Distinct source formats are collected here; for example two PNG inputs and one JPEG
            // input leave two entries, which makes the result's SourceFormat Unknown.
            var sources = new HashSet<FileFormat>();

            var targetFormat = FileFormat.FromMimeType(tiffCodec.MimeType);

            Image firstImage = null;
            try
            {
                foreach (var image in images)
                {
                    try
                    {
                        sources.Add(FileFormat.FromMimeType(image.RawFormat.ToMimeType()));
                        
                        var compression = image.DetermineCompression();
                        // The third slot is null when constructed, so ReplaceAndDispose only
                        // stores the save flag there; slot 2 is filled on every pass because each
                        // pass creates new parameters.
                        using (var encoderParameters = new EncoderParameters(3))
                        {
                            encoderParameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)compression);
                            encoderParameters.Param[1] = new EncoderParameter(Encoder.Quality, Convert.ToInt32(quality.Value));
                            // The first image becomes the frame every later page and the final
                            // flush are added through, so the save flag differs between it and the
                            // rest.
                            if (firstImage == null)
                            {
                                encoderParameters.Param.ReplaceAndDispose(2, new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame));

                                firstImage = image;
                                firstImage.Save(target, tiffCodec, encoderParameters);
                            }
                            else
                            {
                                encoderParameters.Param.ReplaceAndDispose(2, new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage));
                                firstImage.SaveAdd(image, encoderParameters);
                            }
                        }
                    }
                    finally
                    {
                        // Later images can be disposed as soon as SaveAdd has written them, but
                        // the first image is excluded because it is still needed for later SaveAdd
                        // calls and the flush.
                        if (takeOwnership && !ReferenceEquals(image, firstImage))
                            image?.Dispose();
                    }
                }

                // An empty sequence reaches this check without anything having been written to the
                // target.
                if (firstImage == null)
                    throw new ArgumentException("Need at least one image.", nameof(images));

                // The Flush save flag completes the multi-frame file started by the MultiFrame
                // save; it runs only after every image has been appended.
                using (var encoderParameters = new EncoderParameters(1))
                {
                    encoderParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                    firstImage.SaveAdd(encoderParameters);
                }
            }
            finally
            {
                // The first image is disposed here even when saving throws, but only when the
                // encoder owns it.
                if (takeOwnership)
                    firstImage?.Dispose();
            }
            
            // The description uses GdiImageEncoder's type name, not this class's name, followed by
            // the TIFF codec's name.
            var compressionDescription = typeof(GdiImageEncoder).Name + " with " + tiffCodec.CodecName;
            if ((double)quality < 100)
                compressionDescription += $" @ {quality}";

            // SourceFormat is the single collected format only when exactly one distinct format
            // was seen, otherwise Unknown.
            return new ImageEncoderResult
                   {
                       SourceFormat = sources.Count == 1 ? sources.Single() : FileFormat.Unknown,
                       TargetFormat = targetFormat,
                       TargetCompression =  targetFormat == FileFormat.Jpeg ? CompressionType.Lossy : CompressionType.LossLess,
                       CompressionDescription = compressionDescription
                   };
        }
    }
}
