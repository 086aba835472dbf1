/*
 * Represents an image whose pixels are held by a PIM worker, not by this object. Each instance
 * keeps only a key, cached image information, a bitmap info header and a raster operation. Every
 * operation packs the key and a command into an ImageProperties message and sends it through the
 * worker. The constructors load data from a GDI bitmap handle or from a stream copied to a
 * temporary file, then record the size, bit depth and orientation in the reply. Later commands go
 * through IssueProxyCommand, which replaces the cached state with each reply. Commands that
 * produce another image wrap the returned key in a new instance, and save commands exchange data
 * through temporary files.
 */
using Meldanix.Drawing;
using Meldanix.Rendering.Common;
using PIM;
using System;
using System.Collections.Generic;
using System.IO;
using SD = System.Drawing;

namespace Meldanix.Rendering.ProxyObjects
{
    /// <summary>
    /// Provides an image proxy for the Meldanix.Drawing.Image class.
    /// Exposed through the Meldanix.Rendering.Image class.
    /// For interface and exception information see the wrapper for this class.
    /// </summary>    
    public class ProxyImage : ProxyObject, IImage, IDisposable
    {
        // Set per thread before constructing a 'ProxyImage' to keep the
        // worker from reducing the size of the new image.
        [ThreadStatic]
        public static bool PreventSizeReduction;
        /// <summary>
        /// Cached image information. The constructors fill it from the worker's first reply, and
        /// IssueProxyCommand overwrites it after every command, so the property getters never
        /// contact the worker.
        /// </summary>
        private ImageInformation _properties;
        /// <summary>
        /// Each instance gets its own worker here, before any constructor body runs, including
        /// instances built around an existing key; Dispose releases it after sending the Dispose
        /// command.
        /// </summary>
        private IPIMWorker<ImageProperties, ImageProperties> _worker = PIMManager.GetWorker<ImageProperties, ImageProperties>();
        /// <summary>
        /// Passed to Utils.RenderToDevice on every render; it starts as SrcCopy and changes only
        /// through SetRasterOp.
        /// </summary>
        private GDIRasterOpCode _roperation = GDIRasterOpCode.SrcCopy;
        /// <summary>
        /// Refreshed from every reply, so GetBitmapInfoHeader returns the header as of the last
        /// command without another round trip.
        /// </summary>
        private BITMAPINFOHEADER _bitmapInfoHeader;

        public static IImage FromBitmap(IntPtr ptr)
        {
            return new ProxyImage(ptr);
        }

        public static IImage FromBitmap(IntPtr bitmap, IntPtr palette)
        {
            return new ProxyImage(bitmap, palette);
        }

        /// <summary>
        /// Offset and pageNumber must be zero or greater, and stream must not be null; the
        /// constructor's guards enforce this.
        /// </summary>
        public static IImage FromStream(Stream stream, long offset, long pageNumber, bool shouldParseTiffHeader, SortedDictionary<long, TiffHeaderInfo> headers)
        {
            return new ProxyImage(stream, offset, pageNumber, shouldParseTiffHeader, headers);
        }

        /// <summary>
        /// The base constructor has already set _key to a new GUID, so the worker files the loaded
        /// image under that key.
        /// </summary>
        private ProxyImage(IntPtr bitmap)
        {
            // The System.Drawing bitmap exists only for the send; it is disposed as soon as Send
            // returns and the reply has been read.
            using (SD.Bitmap bmp = SD.Image.FromHbitmap(bitmap))
            {
                var properties = new ImageProperties()
                {
                    Key = _key,
                    ImageData = bmp,
                    PreventSizeReduction = PreventSizeReduction,
                    ImageCommand = Command.FromBitmap,
                    ImageInformation = new ImageInformation()
                };

                var imageProperties = _worker.Send(properties);

                // The original and current values both start from the reply's BitDepth and Size
                // because nothing has changed the image yet.
                _properties = new ImageInformation()
                {
                    OriginalBitsPerPixel = imageProperties.BitDepth,
                    CurrentBitsPerPixel = imageProperties.BitDepth,
                    CurrentSize = imageProperties.Size,
                    OriginalSize = imageProperties.Size,
                    QualityReduced = imageProperties.QualityReduced,
                    TiffImgOrientation = imageProperties.TiffImgOrientation
                };
                _bitmapInfoHeader = imageProperties.BitmapInfoHeader;
            }
        }

        /// <summary>
        /// Same flow as the single-handle constructor, except the bitmap is built from a bitmap
        /// handle plus a palette handle.
        /// </summary>
        private ProxyImage(IntPtr bitmap, IntPtr palette)
        {
            using (SD.Bitmap bmp = SD.Image.FromHbitmap(bitmap, palette))
            {
                var properties = new ImageProperties()
                {
                    Key = _key,
                    ImageData = bmp,
                    PreventSizeReduction = PreventSizeReduction,
                    ImageCommand = Command.FromBitmap,
                    ImageInformation = new ImageInformation()
                };

                var imageProperties = _worker.Send(properties);

                _properties = new ImageInformation()
                {
                    OriginalBitsPerPixel = imageProperties.BitDepth,
                    CurrentBitsPerPixel = imageProperties.BitDepth,
                    CurrentSize = imageProperties.Size,
                    OriginalSize = imageProperties.Size,
                    QualityReduced = imageProperties.QualityReduced,
                    TiffImgOrientation = imageProperties.TiffImgOrientation
                };
                _bitmapInfoHeader = imageProperties.BitmapInfoHeader;
            }
        }

        /// <summary>
        /// Wraps an image the worker already holds under guid and sends nothing; the GUID generated
        /// by the base constructor is replaced. CreateCopy and OverlayImage use this to wrap the
        /// key in their reply.
        /// </summary>
        private ProxyImage(Guid guid, ImageInformation properties, BITMAPINFOHEADER header)
        {
            _key = guid;
            _properties = properties;
            _bitmapInfoHeader = header;
        }

        private ProxyImage(Stream stream, long offset, long pageNumber, bool shouldParseTiffHeader, SortedDictionary<long, TiffHeaderInfo> headers)
        {
            Guard.VerifyArgumentNotNull(stream, nameof(stream));
            Guard.VerifyArgumentGreaterThanEqualZero(offset, nameof(offset));
            Guard.VerifyArgumentGreaterThanEqualZero(pageNumber, nameof(pageNumber));
            // Saved so the caller's stream position can be restored once the worker has loaded the
            // image.
            long originalStreamPosition = stream.Position;
            string tmpFile = PIM.PIMManager.GetUniqueTempFile();

            // DeleteOnClose removes the temp file when this using block ends, which is after the
            // worker has replied. The read, write and delete sharing lets another handle open the
            // file by name while this one is open.
            using (var fileStream = new FileStream(tmpFile, FileMode.Create, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose))
            {
                // Copies from the stream's current position to its end, so bytes before that
                // position never reach the worker; offset is passed separately below.
                stream.CopyTo(fileStream);
                fileStream.Seek(0, SeekOrigin.Begin);
                var imageProperties = new ImageProperties()
                {
                    Key = _key,
                    File = tmpFile,
                    PreventSizeReduction = PreventSizeReduction,
                    Offset = offset,
                    PageNumber = pageNumber,
                    ParseTiffHeader = shouldParseTiffHeader,
                    TiffHeaders = headers,
                    ImageCommand = Command.Load,
                    ImageInformation = new ImageInformation()
                };

                var newImageProperties = _worker.Send(imageProperties);

                _properties = new ImageInformation()
                {
                    OriginalBitsPerPixel = newImageProperties.BitDepth,
                    CurrentBitsPerPixel = newImageProperties.BitDepth,
                    CurrentSize = newImageProperties.Size,
                    OriginalSize = newImageProperties.Size,
                    QualityReduced = newImageProperties.QualityReduced,
                    TiffImgOrientation = newImageProperties.TiffImgOrientation
                };
                _bitmapInfoHeader = newImageProperties.BitmapInfoHeader;
            }
            // Restores the position that CopyTo moved, for example back to 0 after reading a
            // 5000-byte stream to its end.
            stream.Position = originalStreamPosition;
        }

        /// <summary>
        /// These getters read only the cached information, which is as fresh as the last reply.
        /// </summary>
        public bool QualityReduced => _properties.QualityReduced;
        public BitDepth OriginalBitsPerPixel => _properties.OriginalBitsPerPixel;
        public BitDepth CurrentBitsPerPixel => _properties.CurrentBitsPerPixel;
        public SD.Size CurrentSize => _properties.CurrentSize;
        public SD.Size OriginalSize => _properties.OriginalSize;
        /// <summary>
        /// The TIFF setters change only the cached information. The worker receives the new value
        /// with the next command, because IssueProxyCommand sends _properties as ImageInformation.
        /// </summary>
        public ushort TiffImgBitsPerSample
        {
            get { return _properties.TiffImgBitsPerSample; }
            set { _properties.TiffImgBitsPerSample = value; }
        }
        public ushort TiffImgInverted
        {
            get { return _properties.TiffImgInverted; }
            set { _properties.TiffImgInverted = value; }
        }
        public ushort TiffImgOrientation
        {
            get { return _properties.TiffImgOrientation; }
            set { _properties.TiffImgOrientation = value; }
        }

        /// <summary>
        /// Every command after construction goes through here. It builds a message with this key,
        /// the command and the current cached information, and lets initAction add command-specific
        /// fields; a null initAction sends only those three. It sends the message, replaces the
        /// cached information and header with the reply's values, and returns the reply so callers
        /// can read results such as SkewAngle, CropRectangle or a new Key.
        /// </summary>
        private ImageProperties IssueProxyCommand(Command command, Action<ImageProperties> initAction)
        {
            var properties = new ImageProperties()
            {
                Key = _key,
                ImageCommand = command,
                ImageInformation = _properties
            };

            initAction?.Invoke(properties);

            var imageProperties = _worker.Send(properties);
            // Replaced even for query commands, so values set locally through the TIFF setters
            // survive only as the reply carries them.
            _properties = imageProperties.ImageInformation;
            _bitmapInfoHeader = imageProperties.BitmapInfoHeader;
            return imageProperties;
        }

        // Render to device context
        public void RenderToDevice(IntPtr hdc, long xOrigin, long yOrigin, int width, int height)
        {
            // Uses the raster operation last set through SetRasterOp, or SrcCopy if it was never
            // set.
            Utils.RenderToDevice(this, hdc, xOrigin, yOrigin, width, height, _roperation);
        }

        public void DisplayTransparent(IntPtr ptr, int xpos, int ypos, int width, int height, int color)
        {
            throw new NotImplementedException("This method is not implemented yet.");
        }

        public int GetTransparencyColor()
        {
            throw new NotImplementedException("This method is not implemented yet.");
        }
        // create bitmap handle without disposing (caller must be responsible) from system.drawing.bitmap object
        public IntPtr CreateBitmap()
        {
            // Encodes the image with default save settings into memory and decodes it into a
            // System.Drawing bitmap. GetHbitmap creates a separate GDI bitmap that outlives this
            // disposed bitmap, so the caller must free the returned handle.
            using (var bitmap = new SD.Bitmap(SaveToMemoryStream(new ImageSaveProps())))
            {
                return bitmap.GetHbitmap();  // This operation is expensive...
            }
        }

        // merge to image using an image
        public void MergeImage(IImage sourceImage, ImageOperation rOp, int xPosition, int yPosition)
        {
            // Only a ProxyImage works as the source, because the worker finds the source image by
            // its key.
            if (!(sourceImage is ProxyImage mergeImage))
            {
                throw new Exception("Unable to cast as ProxyImage.");
            }

            // Merges into this image inside the worker; the source is referenced by
            // ParameterImageKey and is not modified here.
            IssueProxyCommand(Command.MergeImage, (ImageProperties props) =>
            {
                props.ParameterImageKey = mergeImage._key;
                props.ImageOperation = rOp;
                props.XPos = xPosition;
                props.YPos = yPosition;
            });
        }

        public IImage CreateCopy()
        {
            // The reply carries the copy's key. This image's cached state is also overwritten by
            // the same reply, which is then reused for the new wrapper.
            var props =  IssueProxyCommand(Command.CreateCopy, null);
            return new ProxyImage(props.Key, props.ImageInformation, props.BitmapInfoHeader);
        }

        public void MergeImageAlpha(IImage sourceImage, int left, int top, int opaque)
        {
            throw new NotImplementedException("This method is not implemented yet.");
        }

        // get image bitmap and palette information 
        public BITMAPINFO GetInfo()
        {
            // Sends a command on every call, unlike GetBitmapInfoHeader, which returns the cached
            // header.
            return IssueProxyCommand(Command.GetBitmapInfo, null).BitmapInfo;
        }

        public BITMAPINFOHEADER GetBitmapInfoHeader()
        {
            return _bitmapInfoHeader;
        }

        public long ImageMemorySize(FileStream fileStream)
        {
            throw new NotImplementedException("This method is not implemented yet.");
        }

        // merge to this image using an overlay and an overlay's properties
        public IImage OverlayImage(IImage overlayImage, OverlayProperties properties, bool scaleToOverlay, out SD.SizeF toOverlaid)
        {
            // The overlay must be a ProxyImage so that its key can be passed to the worker.
            if (!(overlayImage is ProxyImage overlay))
            {
                throw new Exception("Unable to cast as ProxyImage.");
            }

            // The reply names a new image by its Key, which is wrapped and returned below; this
            // image's cached state is replaced by the same reply.
            var overlayResult = IssueProxyCommand(Command.OverlayImage, (ImageProperties props) =>
            {
                props.ParameterImageKey = overlay._key;
                props.OverlayProperties = properties;
                props.ScaleOverlay = scaleToOverlay;
            });
            // The out size comes straight from the reply's SizeF.
            toOverlaid = overlayResult.SizeF;
            return new ProxyImage(overlayResult.Key, overlayResult.ImageInformation, overlayResult.BitmapInfoHeader);
        }

        public void EraseRectangle(int xPosition, int yPosition, int width, int height, SD.Color color, bool eraseInsideRectangle)
        {
            // eraseInsideRectangle is passed to the worker unchanged, together with the rectangle
            // and the color.
            IssueProxyCommand(Command.EraseRectangle, (ImageProperties props) =>
            {
                props.XPos = xPosition;
                props.YPos = yPosition;
                props.Width = width;
                props.Height = height;
                props.Color = color;
                props.EraseInsideRectangle = eraseInsideRectangle;
            });
        }
        public void GetCropRectangle(ref int xOrigin, ref int yOrigin, ref int width, ref int height)
        {
            // Only the four crop values from the reply are copied back through the ref parameters.
            var props = IssueProxyCommand(Command.GetCropRectangle, null);
            xOrigin = props.CropRectangle.XOrigin;
            yOrigin = props.CropRectangle.YOrigin;
            width = props.CropRectangle.Width;
            height = props.CropRectangle.Height;
        }

        public void SetCropRectangle(long xOrigin, long yOrigin, long width, long height)
        {
            IssueProxyCommand(Command.SetCropRectangle, (ImageProperties props) =>
            {
                // The casts truncate in an unchecked context, so a value such as 2147483648
                // becomes -2147483648 before it reaches the worker.
                props.CropRectangle = new Rendering.Common.CropRectangle((int)xOrigin, (int)yOrigin, (int)width, (int)height);
            });
        }

        /// <summary>
        /// Each promotion sends only its command, with no extra parameters; the new bit depth
        /// arrives in the cached information from the reply.
        /// </summary>
        public void PromoteTo8Bits()
        {
            IssueProxyCommand(Command.PromoteTo8Bits, null);
        }

        public void PromoteTo24Bits()
        {
            IssueProxyCommand(Command.PromoteTo24Bits, null);
        }

        public void PromoteTo32Bits()
        {
            IssueProxyCommand(Command.PromoteTo32Bits, null);
        }
        /// <summary>
        /// The worker writes the image to a new temp path, and the whole file is then read into a
        /// byte array. DeleteOnClose removes the file once it has been read, and FileMode.Open
        /// throws if the worker did not create it.
        /// </summary>
        public byte[] SaveToMemory(ImageSaveProps isp)
        {
            string file = getTempFilePath();
            IssueProxyCommand(Command.SaveToMemoryStream, (props) =>
            {
                props.File = file;
                props.ImageFileType = isp.FileType;
                props.Width = isp.Width;
                props.Height = isp.Height;
                // The numeric BPP value is cast to BitDepth unchanged.
                props.BitDepth = (BitDepth)isp.BPP;
                props.UseJpegSystemSetting = isp.JPEGTIFFSystemSetting;
            });
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 512, FileOptions.DeleteOnClose))
            {
                MemoryStream ms = new MemoryStream();
                fs.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Same exchange as SaveToMemory, but the result is returned as a MemoryStream rewound to
        /// position 0 so the caller reads from the start; the caller owns the stream.
        /// </summary>
        public MemoryStream SaveToMemoryStream(ImageSaveProps isp)
        {
            string file = getTempFilePath();
            IssueProxyCommand(Command.SaveToMemoryStream, (props) =>
            {
                props.File = file;
                props.ImageFileType = isp.FileType;
                props.Width = isp.Width;
                props.Height = isp.Height;
                props.BitDepth = (BitDepth)isp.BPP;
                props.UseJpegSystemSetting = isp.JPEGTIFFSystemSetting;
            });

            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 512, FileOptions.DeleteOnClose))
            {
                MemoryStream ms = new MemoryStream();
                fs.CopyTo(ms);
                ms.Seek(0, SeekOrigin.Begin);
                return ms;
            }
        }

        /// <summary>
        /// Writes to isp.FileName and discards the reply.
        /// </summary>
        public void SaveToFile(ImageSaveProps isp) => IssueSaveToFileCommand(isp);

        /// <summary>
        /// Opens the path from the reply's File with a 128 KB buffer. Unless CallerOwnsDisposal is
        /// set, the saved file is deleted when the returned stream closes.
        /// </summary>
        public FileStream SaveToFileStream(ImageSaveProps props) => new FileStream(IssueSaveToFileCommand(props).File,
                FileMode.OpenOrCreate,
                FileAccess.ReadWrite,
                FileShare.ReadWrite,
                128 * 1024,
                props.CallerOwnsDisposal ? FileOptions.None : FileOptions.DeleteOnClose);

        /// <summary>
        /// Unlike the memory saves, this sends the caller's file name and CompressionQuality, and
        /// sends no width, height or bit depth.
        /// </summary>
        private ImageProperties IssueSaveToFileCommand(ImageSaveProps isp)
        {
            return IssueProxyCommand(Command.SaveToFile, (props) =>
            {
                props.File = isp.FileName;
                props.ImageFileType = isp.FileType;
                props.CompressionQuality = isp.CompressionQuality;
                props.UseJpegSystemSetting = isp.JPEGTIFFSystemSetting;
            });
        }

        public void ColorGray()
        {
            IssueProxyCommand(Command.ColorGray, null);
        }

        /// <summary>
        /// Internal, so only this assembly can request the conversion; like the other commands, it
        /// refreshes the cached state.
        /// </summary>
        internal void ConvertToFaxableImage()
        {
            IssueProxyCommand(Command.ConvertToFaxableImage, null);
        }

        public void CreateThumbnail(long newWidth, long newHeight)
        {
            IssueProxyCommand(Command.CreateThumbnail, (props) =>
            {
                props.Width = newWidth;
                props.Height = newHeight;
            });
        }

        public int Deskew()
        {
            // The skew angle is read from the reply; the image itself is changed inside the
            // worker.
            return IssueProxyCommand(Command.Deskew, null).SkewAngle;
        }

        public void Despeckle(int despeckleValue = 0)
        {
            IssueProxyCommand(Command.Despeckle, (props) =>
            {
                // The default of 0 is sent to the worker unchanged.
                props.DespeckleValue = despeckleValue;
            });
        }

        public BitDepth DetectColor()
        {
            // Returns the reply's BitDepth; the cached information is also refreshed from the same
            // reply.
            return IssueProxyCommand(Command.DetectColor, null).BitDepth;
        }

        public void DiffusionColor()
        {
            IssueProxyCommand(Command.DiffusionColor, null);
        }

        public void DiffusionMono()
        {
            IssueProxyCommand(Command.DiffusionMono, null);
        }

        public void FlipX()
        {
            IssueProxyCommand(Command.FlipX, null);
        }

        public void FlipY()
        {
            IssueProxyCommand(Command.FlipY, null);
        }

        public void Invert()
        {
            IssueProxyCommand(Command.Invert, null);
        }

        public void SetRasterOp(GDIRasterOpCode rasterOP)
        {
            // Stored locally because RenderToDevice reads this field, and also sent so the worker
            // has the same value.
            _roperation = rasterOP;
            IssueProxyCommand(Command.SetRasterOperation, (props) =>
            {
                props.RasterOperation = rasterOP;
            });
        }

        public void SetDPI(int xDPI, int yDPI)
        {
            IssueProxyCommand(Command.SetDPI, (props) =>
            {
                // Both resolutions go in one command, whereas SetXDPI and SetYDPI each set a
                // single axis.
                props.SetYDPI = yDPI;
                props.SetXDPI = xDPI;
            });
        }

        public void SetXDPI(long xDpi)
        {
            IssueProxyCommand(Command.SetXDpi, (props) =>
            {
                // The long is cast to int, so values outside the int range wrap around.
                props.SetXDPI = (int)xDpi;
            });
        }

        public void SetYDPI(long yDpi)
        {
            IssueProxyCommand(Command.SetYDpi, (props) =>
            {
                props.SetYDPI = (int)yDpi;
            });
        }

        public void Rotate(long nHundredthDegrees)
        {
            IssueProxyCommand(Command.Rotate, (props) =>
            {
                // The angle is in hundredths of a degree, so 9000 requests 90 degrees.
                props.Rotation = nHundredthDegrees;
            });
        }

        public void DitherBayerMono()
        {
            IssueProxyCommand(Command.DitherBayerMono, null);
        }

        public void DitherOctreeColor(BitDepth bpp)
        {
            IssueProxyCommand(Command.DitherOctreeColor, (props) =>
            {
                props.BitDepth = bpp;
            });
        }

        public void DitherHalftoneMono()
        {
            IssueProxyCommand(Command.DitherHalftoneMono, null);
        }

        public void DitherMedianCutColor()
        {
            IssueProxyCommand(Command.DitherMedianCutColor, null);
        }

        public void DitherThresholdMono(int threshold)
        {
            IssueProxyCommand(Command.DitherThresholdMono, (props) =>
            {
                props.Threshold = threshold;
            });
        }

        public void Resize(long width, long height)
        {
            // No ResizeMethod is set, so it keeps its default value, unlike Resize(method, ...).
            IssueProxyCommand(Command.ResizeHeightWidth, (props) =>
            {
                props.ResizeInfo = new ResizeInfo()
                {
                    Width = width,
                    Height = height
                };
            });
        }

        public void Resize(ResizeMethod method, long newWidth, long newHeight)
        {
            IssueProxyCommand(Command.Resize, (props) =>
            {
                props.ResizeInfo = new ResizeInfo()
                {
                    ResizeMethod = method,
                    Width = newWidth,
                    Height = newHeight
                };
            });
        }

        public void ResizeBicubic(long width, long height)
        {
            IssueProxyCommand(Command.ResizeBicubic, (props) =>
            {
                props.ResizeInfo = new ResizeInfo()
                {
                    Width = width,
                    Height = height
                };
            });
        }

        public void ResizeOnBounds(ResizeMethod method, long newWidth, long newHeight)
        {
            // Width and height are both sent with the method; the worker's bounds rule decides the
            // final size.
            IssueProxyCommand(Command.ResizeOnBounds, (props) =>
            {
                props.ResizeInfo = new ResizeInfo()
                {
                    ResizeMethod = method,
                    Width = newWidth,
                    Height = newHeight
                };
            });
        }

        public void ResizeOnHeight(ResizeMethod method, long newHeight)
        {
            IssueProxyCommand(Command.ResizeOnHeight, (props) =>
            {
                // Only the height is set, and the width keeps its default; ResizeOnWidth does the
                // reverse.
                props.ResizeInfo = new ResizeInfo()
                {
                    ResizeMethod = method,
                    Height = newHeight
                };
            });
        }

        public void ResizeOnPercentage(ResizeMethod method, long percentage)
        {
            IssueProxyCommand(Command.ResizeOnPercentage, (props) =>
            {
                // Sends a percentage instead of dimensions, for example 50 to request half size.
                props.ResizeInfo = new ResizeInfo()
                {
                    ResizeMethod = method,
                    Percentage = percentage
                };
            });
        }

        public void ResizeOnStyle(ResizeStyle style)
        {
            IssueProxyCommand(Command.ResizeOnStyle, (props) =>
            {
                // Sends a style instead of a ResizeInfo.
                props.ResizeStyle = style;
            });
        }

        public void ResizeOnWidth(ResizeMethod method, long newWidth)
        {
            IssueProxyCommand(Command.ResizeOnWidth, (props) =>
            {
                props.ResizeInfo = new ResizeInfo()
                {
                    Width = newWidth,
                    ResizeMethod = method
                };
            });
        }

        public void ResizeToGray(long width, long height)
        {
            // Same width and height message as the other resizes, under its own command.
            IssueProxyCommand(Command.ResizeToGray, (props) =>
            {
                props.ResizeInfo = new ResizeInfo()
                {
                    Width = width,
                    Height = height
                };
            });
        }

        public void ResizeWithInterpolation(long newWidth, long newHeight)
        {
            IssueProxyCommand(Command.ResizeWithInterpolation, (props) =>
            {
                props.ResizeInfo = new ResizeInfo()
                {
                    Width = newWidth,
                    Height = newHeight
                };
            });
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// The flag makes repeated calls do nothing. With disposing true, the Dispose command tells
        /// the worker to release this key's image before the worker itself is disposed. With
        /// disposing false, the flag is only set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    IssueProxyCommand(Command.Dispose, null);
                    _worker.Dispose();
                }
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
