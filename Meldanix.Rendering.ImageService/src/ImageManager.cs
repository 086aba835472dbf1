/*
 * Holds decoded images in memory under Guid keys and runs named commands on them for callers who
 * pass everything in one ImageProperties object. The constructor uses reflection to bind each
 * Command enum value to the instance method with the same name. DoImageCommand is the single entry
 * point: commands that need an image get the one stored under props.Key, and the rest get props
 * alone. Each command writes its results back into props, and any failure is turned into
 * Response.Error and Response.Exception instead of escaping. Load, FromBitmap, CreateCopy and
 * OverlayImage add images to the map, and Dispose removes them. Redaction and annotation commands
 * work on files given by path.
 */
using Meldanix.Drawing;
using Meldanix.Rendering.Annotations;
using Meldanix.Rendering.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Meldanix.Rendering.ImageService
{
    internal class ImageManager
    {
        /// <summary>
        /// Images stay here from the command that adds them until a Dispose command for their key;
        /// TryAdd leaves an existing entry untouched if the key is already present.
        /// </summary>
        private ConcurrentDictionary<Guid, IImage> _imageMap = new ConcurrentDictionary<Guid, IImage>();

#pragma warning disable IDE0051 // Remove unused private members
        private void None() { } // not an actual command, used to initialize command dictionary
#pragma warning restore IDE0051 // Remove unused private members

        /// <summary>
        /// Filled once in the constructor; a method's parameter list must match what DoImageCommand
        /// passes: (props, image) for commands that need an image, (props) for the rest.
        /// </summary>
        private ConcurrentDictionary<Command, MethodInfo> _commands = new ConcurrentDictionary<Command, MethodInfo>();

        public ImageManager()
        {
            // NonPublic is needed because most command methods are private; Public is needed for
            // the Diffusion and Dither methods.
            const BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Command command in Enum.GetValues(typeof(Command)))
            {
                string commandKey = Enum.GetName(typeof(Command), command);
                // Lookup is by exact name only, so a command method must not have an overload with
                // the same name, or GetMethod throws AmbiguousMatchException.
                MethodInfo method = this.GetType().GetMethod(commandKey, bindingFlags);
                if (method != null)
                {
                    _commands[command] = method;
                }
                else
                {
                    // Any enum value without a matching method stops construction, so adding a
                    // Command means adding a method of exactly that name.
                    throw new Exception(String.Format("Error during ImageManager startup. {0} command not found.", commandKey));
                }
            }
        }
        
        /// <summary>
        /// For an unknown key this logs the full exception text and rethrows, so DoImageCommand
        /// reports "Image not found." in the response.
        /// </summary>
        private IImage getImageFromMap(Guid key)
        {
            try
            {
                IImage imageValue = null;
                if (_imageMap.TryGetValue(key, out imageValue))
                {
                    return imageValue;
                }
                throw new Exception("Image not found.");
            }
            catch (Exception e)
            {
                ImageServiceLogging.LogErrorMessage(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Failed commands do not throw to the caller, who must check props.Response.Error.
        /// Example: ImageCommand = Rotate, Key = K: image K is fetched, Rotate(props, image) runs,
        /// then ImageInformation and BitmapInfoHeader describe K after rotation.
        /// </summary>
        public void DoImageCommand(ImageProperties props)
        {
            try
            {
                if (CommandRequiresImage(props.ImageCommand))
                {
                    IImage image = getImageFromMap(props.Key);
                    // CreateCopy and OverlayImage replace props.Key with a new key, so the old
                    // value is kept to detect that change.
                    Guid preInvokeKey = props.Key;
                    _commands[props.ImageCommand].Invoke(this, new object[] { props, image });
                    if (props.Key != preInvokeKey)
                    {
                        // For example, CreateCopy moves Key from K to a new Guid N, so the info
                        // returned below describes N's copy and not the source K.
                        image = getImageFromMap(props.Key);
                    }
                    props.ImageInformation = Utils.CastToImage(image).Properties;
                    props.BitmapInfoHeader = image.GetBitmapInfoHeader();
                }
                else
                {
                    _commands[props.ImageCommand].Invoke(this, new object[] { props });
                }
            }
            catch (TargetInvocationException e)
            {
                props.Response.Exception = e.InnerException.Message;
                props.Response.Error = true;
            }
            catch (Exception e)
            {
                props.Response.Exception = e.Message;
                props.Response.Error = true;
            }
        }

        /// <summary>
        /// Commands that return false here create images, remove them or work on files by path, and
        /// are invoked with props only; every other command gets the image for props.Key and must
        /// take two parameters.
        /// </summary>
        private bool CommandRequiresImage(Command command)
        {
            switch (command)
            {
                case Command.Load:
                    return false;
                case Command.FromBitmap:
                    return false;
                case Command.ProcessRedactions:
                    return false;
                case Command.Dispose:
                case Command.ProcessAnnotations:
                    return false;

            }
            return true;
        }
        /// <summary>
        /// props.File is opened DeleteOnClose, so the source file is removed once the stream closes
        /// after decoding. The image is stored under props.Key, and its depth, size, quality flag
        /// and orientation are written back to props.
        /// </summary>
        private void Load(ImageProperties props)
        {
            try
            {
                using (FileStream fileStream = new FileStream(props.File, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose))
                {
                    TiffHeaderInfoCacheItem tiff = null;
                    // Headers the caller has already parsed reach FromStream in a cache item;
                    // without them, null is passed.
                    if (props.TiffHeaders != null)
                    {
                        tiff = new TiffHeaderInfoCacheItem();
                        tiff.Headers = props.TiffHeaders;
                    }
                    IImage image = Meldanix.Drawing.Image.FromStream(fileStream, props.Offset, props.PageNumber, props.ParseTiffHeader, tiff, props.PreventSizeReduction);
                    props.BitDepth = image.OriginalBitsPerPixel;
                    props.Size = image.CurrentSize;
                    props.QualityReduced = image.QualityReduced;
                    props.TiffImgOrientation = image.TiffImgOrientation;
                    props.BitmapInfoHeader = image.GetBitmapInfoHeader();
                    // If props.Key is already in the map, TryAdd returns false and the new image
                    // is not stored.
                    _imageMap.TryAdd(props.Key, image);

                }
            }
            catch (Exception e)
            {
                ImageServiceLogging.LogErrorMessage(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// props.ImageData is disposed at the end of the using block, so the caller's bitmap cannot
        /// be used after this command.
        /// </summary>
        private void FromBitmap(ImageProperties props)
        {
            try
            {
                if (props.TiffHeaders != null)
                {
                    TiffHeaderInfoCacheItem tiffHeader = new TiffHeaderInfoCacheItem();
                    tiffHeader.Headers = props.TiffHeaders;
                }

                using (props.ImageData)
                {
                    // GetHbitmap creates a GDI handle that the caller must free; DeleteObject
                    // releases it after the image has been built from it.
                    IntPtr hbitmap = props.ImageData.GetHbitmap();
                    IImage image = Meldanix.Drawing.Image.FromBitmap(hbitmap);
                    props.BitDepth = image.OriginalBitsPerPixel;
                    props.Size = image.CurrentSize;
                    props.QualityReduced = image.QualityReduced;
                    props.TiffImgOrientation = image.TiffImgOrientation;
                    props.BitmapInfoHeader = image.GetBitmapInfoHeader();
                    _imageMap.TryAdd(props.Key, image);

                    GDI32.DeleteObject(hbitmap);
                }
            }
            catch (Exception e)
            {
                ImageServiceLogging.LogErrorMessage(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Writes to props.File with the requested type and compression quality; unlike
        /// SaveToMemoryStream, it passes no width, height or depth.
        /// </summary>
        private void SaveToFile(ImageProperties props, IImage image)
        {
            ImageSaveProps imageProps = new ImageSaveProps();
            imageProps.FileName = props.File;
            imageProps.FileType = props.ImageFileType;
            imageProps.CompressionQuality = props.CompressionQuality;
            imageProps.JPEGTIFFSystemSetting = props.UseJpegSystemSetting;

            image.SaveToFile(imageProps);
        }

        /// <summary>
        /// Encodes the image in memory with the requested type, width, height and bit depth, then
        /// copies the bytes to props.File, creating or overwriting it.
        /// </summary>
        private void SaveToMemoryStream(ImageProperties props, IImage image)
        {
            Stream stream = null;
            ImageSaveProps imageProps = new ImageSaveProps();
            imageProps.FileType = props.ImageFileType;
            imageProps.JPEGTIFFSystemSetting = props.UseJpegSystemSetting;
            imageProps.Width = props.Width;
            imageProps.Height = props.Height;
            imageProps.BPP = (int)props.BitDepth;
            stream = new MemoryStream(image.SaveToMemory(imageProps));
            using (FileStream outFile = new FileStream(props.File, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                stream.CopyTo(outFile);
            }
            stream.Dispose();
        }
        /// <summary>
        /// The entry is removed before the image is disposed, so the key leaves the map even if
        /// Dispose throws; an unknown key does nothing.
        /// </summary>
        private void Dispose(ImageProperties props)
        {
            IImage outValue;
            _imageMap.TryRemove(props.Key, out outValue);
            outValue?.Dispose();
        }

        private void FlipX(ImageProperties props, IImage image)
        {
            image.FlipX();
        }

        private void FlipY(ImageProperties props, IImage image)
        {
            image.FlipY();
        }

        private void Rotate(ImageProperties props, IImage image)
        {
            image.Rotate(props.Rotation);
        }

        private void Deskew(ImageProperties props, IImage image)
        {
            props.SkewAngle = image.Deskew();
        }

        /// <summary>
        /// The source stays under its old key. props.Key is switched to the copy's new key, so
        /// DoImageCommand's follow-up and later commands act on the copy.
        /// </summary>
        private void CreateCopy(ImageProperties props, IImage image)
        {
            IImage copy = image.CreateCopy();
            props.Key = Guid.NewGuid();
            props.BitDepth = copy.CurrentBitsPerPixel;
            props.SizeF = copy.CurrentSize;
            _imageMap.TryAdd(props.Key, copy);
        }

        /// <summary>
        /// This command takes its method from ResizeStyle but its dimensions from ResizeInfo; the
        /// other Resize commands read the method from ResizeInfo.
        /// </summary>
        private void Resize(ImageProperties props, IImage image)
        {
            image.Resize(props.ResizeStyle.ResizeMethod, props.ResizeInfo.Width, props.ResizeInfo.Height);
        }
        private void ResizeHeightWidth(ImageProperties props, IImage image)
        {
            image.Resize(props.ResizeInfo.Width, props.ResizeInfo.Height);
        }

        private void ResizeOnStyle(ImageProperties props, IImage image)
        {
            image.ResizeOnStyle(props.ResizeStyle);
        }

        private void ResizeOnPercentage(ImageProperties props, IImage image)
        {
            image.ResizeOnPercentage(props.ResizeInfo.ResizeMethod, props.ResizeInfo.Percentage);
        }

        private void ResizeToGray(ImageProperties props, IImage image)
        {
            image.ResizeToGray(props.ResizeInfo.Width, props.ResizeInfo.Height);
        }

        private void ResizeOnWidth(ImageProperties props, IImage image)
        {
            image.ResizeOnWidth(props.ResizeInfo.ResizeMethod, props.ResizeInfo.Width);
        }

        private void ResizeWithInterpolation(ImageProperties props, IImage image)
        {
            image.ResizeWithInterpolation(props.ResizeInfo.Width, props.ResizeInfo.Height);
        }

        private void ResizeOnHeight(ImageProperties props, IImage image)
        {
            image.ResizeOnHeight(props.ResizeInfo.ResizeMethod, props.ResizeInfo.Height);
        }

        private void ResizeOnBounds(ImageProperties props, IImage image)
        {
            image.ResizeOnBounds(props.ResizeInfo.ResizeMethod, props.ResizeInfo.Width, props.ResizeInfo.Height);
        }

        private void ResizeBicubic(ImageProperties props, IImage image)
        {

            image.ResizeBicubic(props.ResizeInfo.Width, props.ResizeInfo.Height);
        }

        private void SetCropRectangle(ImageProperties props, IImage image)
        {
            image.SetCropRectangle(props.CropRectangle.XOrigin, props.CropRectangle.YOrigin, props.CropRectangle.Width, props.CropRectangle.Height);
        }

        private void PromoteTo8Bits(ImageProperties props, IImage image)
        {
            image.PromoteTo8Bits();
        }
        private void PromoteTo24Bits(ImageProperties props, IImage image)
        {
            image.PromoteTo24Bits();
        }
        private void PromoteTo32Bits(ImageProperties props, IImage image)
        {
            image.PromoteTo32Bits();
        }

        private void ConvertToFaxableImage(ImageProperties props, IImage image)
        {
            Utils.CastToImage(image).ConvertToFaxableImage();
        }

        /// <summary>
        /// The overlay is looked up by props.ParameterImageKey, and both inputs stay in the map.
        /// The combined result is stored under a new key written to props.Key, with its size in
        /// props.SizeF.
        /// </summary>
        private void OverlayImage(ImageProperties props, IImage image)
        {
            IImage overlay = getImageFromMap(props.ParameterImageKey);
            SizeF outImgSize = default(SizeF);
            IImage outImage = image.OverlayImage(overlay, props.OverlayProperties, props.ScaleOverlay, out outImgSize);
            Guid newImageKey = Guid.NewGuid();
            _imageMap.TryAdd(newImageKey, outImage);
            props.Key = newImageKey;
            props.SizeF = outImgSize;
        }

        private void CreateThumbnail(ImageProperties props, IImage image)
        {
            image.CreateThumbnail(props.Width, props.Height);
        }

        private void Despeckle(ImageProperties props, IImage image)
        {
            image.Despeckle(props.DespeckleValue);
        }

        public void DiffusionColor(ImageProperties props, IImage image)
        {
            image.DiffusionColor();
        }

        public void DiffusionMono(ImageProperties props, IImage image)
        {
            image.DiffusionMono();
        }

        public void DitherBayerMono(ImageProperties props, IImage image)
        {
            image.DitherBayerMono();
        }

        /// <summary>
        /// Unlike DetectColor and the getters, this command reads props.BitDepth as an input.
        /// </summary>
        public void DitherOctreeColor(ImageProperties props, IImage image)
        {
            image.DitherOctreeColor(props.BitDepth);
        }

        public void DitherHalftoneMono(ImageProperties props, IImage image)
        {
            image.DitherHalftoneMono();
        }

        public void DitherMedianCutColor(ImageProperties props, IImage image)
        {
            image.DitherMedianCutColor();
        }

        public void DitherThresholdMono(ImageProperties props, IImage image)
        {
            image.DitherThresholdMono(props.Threshold);
        }

        private void ColorGray(ImageProperties props, IImage image)
        {
            image.ColorGray();
        }

        private void Invert(ImageProperties props, IImage image)
        {
            image.Invert();
        }

        private void SetDPI(ImageProperties props, IImage image)
        {
            image.SetDPI(props.SetXDPI, props.SetYDPI);
        }

        private void SetXDpi(ImageProperties props, IImage image)
        {
            image.SetXDPI(props.SetXDPI);
        }

        private void SetYDpi(ImageProperties props, IImage image)
        {
            image.SetYDPI(props.SetYDPI);
        }

        private void DetectColor(ImageProperties props, IImage image)
        {
            props.BitDepth = image.DetectColor();
        }

        /// <summary>
        /// DoImageCommand discards the return value of Invoke. The header still reaches the caller
        /// because DoImageCommand sets props.BitmapInfoHeader after every image command.
        /// </summary>
        private BITMAPINFOHEADER GetBitmapInfoHeader(ImageProperties props, IImage image)
        {
            return image.GetBitmapInfoHeader();
        }

        private void GetBitmapInfo(ImageProperties props, IImage image)
        {
            props.BitmapInfo = image.GetInfo();
        }

        /// <summary>
        /// Exists so the constructor finds a method; calling it always gives an error response
        /// carrying NotSupportedException's message.
        /// </summary>
        private void CreateBitmap(ImageProperties props, IImage image)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Exists so the constructor finds a method; calling it always gives an error response
        /// carrying NotSupportedException's message.
        /// </summary>
        private void SetRasterOperation(ImageProperties props, IImage image)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The second image, looked up by props.ParameterImageKey, is merged into this one at XPos,
        /// YPos using ImageOperation; the second image stays in the map.
        /// </summary>
        private void MergeImage(ImageProperties props, IImage image)
        {
            IImage second = getImageFromMap(props.ParameterImageKey);
            image.MergeImage(second, props.ImageOperation, props.XPos, props.YPos);
        }

        private void GetQualityReduced(ImageProperties props, IImage image)
        {
            props.QualityReduced = image.QualityReduced;
        }

        private void GetOriginalImageSize(ImageProperties props, IImage image)
        {
            props.Size = image.OriginalSize;
        }

        private void GetCurrentImageSize(ImageProperties props, IImage image)
        {
            props.Size = image.CurrentSize;
        }

        private void GetOriginalBitsPerPixel(ImageProperties props, IImage image)
        {
            props.BitDepth = image.OriginalBitsPerPixel;
        }

        private void GetCurrentBitsPerPixel(ImageProperties props, IImage image)
        {
            props.BitDepth = image.CurrentBitsPerPixel;
        }

        private void GetTiffImgOrientation(ImageProperties props, IImage image)
        {
            props.TiffImgOrientation = image.TiffImgOrientation;
        }

        private void EraseRectangle(ImageProperties props, IImage image)
        {
            image.EraseRectangle(props.XPos, props.YPos, (int)props.Width, (int)props.Height, props.Color, props.EraseInsideRectangle);
        }

        /// <summary>
        /// The zeros are only starting values for the ref parameters; the image fills them in and
        /// the result is returned as props.CropRectangle.
        /// </summary>
        private void GetCropRectangle(ImageProperties props, IImage image)
        {
            int xOrigin = 0;
            int yOrigin = 0;
            int width = 0;
            int height = 0;
            image.GetCropRectangle(ref xOrigin, ref yOrigin, ref width, ref height);
            props.CropRectangle = new CropRectangle(xOrigin, yOrigin, width, height);
        }

        /// <summary>
        /// Builds renderer inputs from the paths in props.ProxyRedactions, renders them, then
        /// writes each output file's path back into the matching proxy entry by index. That pairing
        /// relies on getRedactions making one entry per proxy annotation, in the same order.
        /// </summary>
        private void ProcessRedactions(ImageProperties props)
        {
            var redactions = getRedactions(props.ProxyRedactions);
            using (IRedactionRenderer renderer = RedactionRenderer.GetRedactionRenderer())
            {
                renderer.SaveFormat = props.ProxyRedactions.SaveFormat;
                renderer.SaveFormatExtension = props.ProxyRedactions.SaveFormatExtension;
                renderer.OwnTempFileDisposal = true;
                renderer.TempDirectory = props.ProxyRedactions.TempDirectory;
                renderer.ProcessRedactions(redactions, props.ProxyRedactions.UseColor, props.ProxyRedactions.ConvertRedactionToBitonal, props.ProxyRedactions.FromUnity);
            }
            for (int x = 0; x < redactions.Count; x++)
            {
                // The cast requires StreamToBeModified to still be a FileStream after rendering;
                // its Name is read before the using block closes the stream.
                using (FileStream stream = (FileStream)redactions[x].StreamToBeModified)
                {
                    props.ProxyRedactions.Annotations[x].PathToImage = stream.Name;
                }
            }
        }

        /// <summary>
        /// Turns each proxy annotation into one IImageModifications over its image file;
        /// image-style modifications also get their markup file opened. The streams stay open here,
        /// and all are DeleteOnClose, so the files go when the streams are closed.
        /// </summary>
        private List<IImageModifications> getRedactions(ProxyRedactions collection)
        {
            List<IImageModifications> redactions = new List<IImageModifications>();
            foreach (ProxyImageModifications proxyModification in collection.Annotations)
            {
                List<IImageModification> mods = new List<IImageModification>();
                foreach (ProxyImageModification mod in proxyModification.Modifications)
                {
                    IImageModification modification = ImageModification.GetModification();
                    modification.Properties = mod.Properties;
                    if (RedactionUtilities.IsImageStyle(modification))
                    {
                        modification.MarkupStream = new FileStream(mod.PathToMarkup, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose);
                    }
                    mods.Add(modification);
                }
                FileStream imageToBeModified = new FileStream(proxyModification.PathToImage, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose);

                IImageModifications modifications = ImageModifications.GetModifications(0, imageToBeModified, mods);
                redactions.Add(modifications);
            }

            return redactions;
        }

        /// <summary>
        /// Renders the annotations onto the target image and saves the result as a new file in the
        /// renderer's temp directory, returning its path in props.FinalImageFileName. The nested
        /// usings dispose the image, then the collection, then the renderer.
        /// </summary>
        private void ProcessAnnotations(ImageProperties props)
        {
            using (var renderer = AnnotationRendererFactory.GetAnnotationRenderer())
            {
                renderer.TempDirectory = props.ProxyAnnotations.TempDirectory;
                using (AnnotationCollection collection = getAnnotations(props.ProxyAnnotations))
                {
                    using (IImage annotatedImage = renderer.RenderImage(collection))
                    {
                        // A fresh Guid per call gives each output file its own name, so separate
                        // calls do not overwrite each other's results.
                        string path = renderer.TempDirectory + "\\" + Guid.NewGuid().ToString() + renderer.SaveFormatExtension;
                        annotatedImage.SaveToFile(new ImageSaveProps { FileName = path, FileType = renderer.SaveFormat });
                        props.FinalImageFileName = path;
                    }
                }
            }
        }

        /// <summary>
        /// A target image path is required, while each annotation's source image is optional. Both
        /// kinds of file are opened DeleteOnClose and closed right after decoding, so they are
        /// removed from disk.
        /// </summary>
        private AnnotationCollection getAnnotations(ProxyAnnotationCollection proxyAnnotations)
        {
            AnnotationCollection collection = new AnnotationCollection();
            collection.RequireColorBitmap = proxyAnnotations.RequireColorBitmap;
            // Checked before any stream is opened, so a missing path raises an ArgumentException
            // and not a file-open error.
            if (String.IsNullOrEmpty(proxyAnnotations.TargetImageAsFilePath))
            {
                throw new ArgumentException("Target image cannot be null.");
            }
            using (FileStream stream = new FileStream(proxyAnnotations.TargetImageAsFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose))
            {
                collection.TargetImage = Drawing.Image.FromStream(stream);
            }

            foreach (ProxyAnnotation proxyAnnotation in proxyAnnotations.Annotations)
            {
                IAnnotation annotation = Annotation.GetAnnotation();
                annotation.Properties = proxyAnnotation.Properties;
                if (!String.IsNullOrEmpty(proxyAnnotation.SourceImageAsFilePath))
                {
                    using (FileStream stream = new FileStream(proxyAnnotation.SourceImageAsFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose))
                    {
                        annotation.SourceImage = Drawing.Image.FromStream(stream);
                    }
                }
                collection.Annotations.Add(annotation);
            }
            return collection;
        }
    }
}
