// Stand-in for OBIMGLIB, the product's native imaging library, which is not available here.
// It keeps the library's handle-based calling form and does, through System.Drawing, the work
// System.Drawing can do (load, page count, file type, size, flip, invert, gray, resize, rotate by
// quarter turns, crop, erase, merge, save to a file or to memory). Everything else answers
// NOT_SUPPORTED_IN_THIS_VERSION, as the library does for a feature its build lacks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Keeps decoded images in a process-wide table keyed by integer handles. Each call takes a
    /// handle, works on the Bitmap stored under it, and answers 0 or a value of ObImgLibErrors. The
    /// file-reading calls answer the new handle, a page count, a file type or a bit depth instead.
    /// </summary>
    internal static class OBIMGLIBNative
    {
        /// <summary>
        /// The answer for every operation this class does not carry out, whether the whole call or
        /// only some of its arguments.
        /// </summary>
        private const int NotSupported = (int)ObImgLibErrors.NOT_SUPPORTED_IN_THIS_VERSION;

        /// <summary>
        /// An empty size turns off the down-scaling in add, so images keep the size they were
        /// decoded at.
        /// </summary>
        internal static readonly Size DEFAULT_DECOMPRESSION_SIZE = Size.Empty;

        /// <summary>
        /// Read only by save, and only for JPEG output. It is sent to the encoder as its quality
        /// value.
        /// </summary>
        internal static Int32 JpegCompressionQuality { get; set; } = 75;
        internal static AliasType Alias { get; set; }
        internal static Int32 AliasQuality { get; set; }
        internal static BitDepthReduction BitDepthReduction { get; set; }
        /// <summary>
        /// Applies to each image registered after it is set. Images already held keep their size.
        /// </summary>
        internal static Size DecompressionSize { get; set; } = DEFAULT_DECOMPRESSION_SIZE;
        internal static String LibraryName { get { return "System.Drawing"; } }

        /// <summary>
        /// One held image. It owns its Bitmap, which is disposed when replaced or deleted. It also
        /// owns the unmanaged header block in Info, which is allocated on first request and freed
        /// in IMG_delete_bitmap.
        /// </summary>
        private sealed class Entry
        {
            public Bitmap Bitmap;
            public IntPtr Info;
            /// <summary>
            /// The rectangle last accepted by IMG_set_croprect, in the coordinates of the image as
            /// it was before that call cut it. On registration it covers the whole image.
            /// </summary>
            public Rectangle Crop;
            /// <summary>
            /// Holds the raster operation recorded by IMGLOW_set_rop for this handle.
            /// </summary>
            public int Rop;
        }

        /// <summary>
        /// Guards _images and _lastHandle only. Pixel work runs outside the lock on the Entry that
        /// get returned.
        /// </summary>
        private static readonly object _lock = new object();
        private static readonly Dictionary<int, Entry> _images = new Dictionary<int, Entry>();
        /// <summary>
        /// Starts at 0 and is incremented before use, so the first handle is 1 and handle 0 is
        /// never issued.
        /// </summary>
        private static int _lastHandle;
        private static int _documentDpi, _documentBits, _documentFormat;
        private static double _pdfWidth, _pdfHeight;

        /// <summary>
        /// Registers a decoded bitmap and takes ownership of it. When DecompressionSize is set and
        /// the bitmap exceeds it, the bitmap is first shrunk, keeping its aspect ratio.
        /// </summary>
        private static int add(Bitmap bitmap)
        {
            var size = DecompressionSize;
            if (!size.IsEmpty && (bitmap.Width > size.Width || bitmap.Height > size.Height))
            {
                // Uses the smaller ratio so both sides fit. For example, 4000x3000 with a
                // 1000x1000 limit gives min(0.25, 0.333) = 0.25, so the result is 1000x750.
                double scale = Math.Min((double)size.Width / bitmap.Width, (double)size.Height / bitmap.Height);
                // Math.Max keeps a very thin image at least one pixel wide or high after scaling.
                var scaled = redraw(bitmap, Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)), InterpolationMode.HighQualityBilinear);
                // The original is disposed because only the scaled copy is stored.
                bitmap.Dispose();
                bitmap = scaled;
            }
            lock (_lock)
            {
                int handle = ++_lastHandle;
                _images[handle] = new Entry { Bitmap = bitmap, Crop = new Rectangle(0, 0, bitmap.Width, bitmap.Height) };
                return handle;
            }
        }

        /// <summary>
        /// Answers null for an unknown or deleted handle. Each caller turns that null into
        /// BAD_HANDLE.
        /// </summary>
        private static Entry get(int handle)
        {
            lock (_lock)
            {
                Entry entry;
                return _images.TryGetValue(handle, out entry) ? entry : null;
            }
        }

        /// <summary>
        /// Runs work on the held bitmap. Work may change the bitmap in place and hand it back, or
        /// return a new one.
        /// </summary>
        private static int replace(int handle, Func<Bitmap, Bitmap> work)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            var result = work(entry.Bitmap);
            // Only a new instance replaces the old one. An in-place change, such as RotateFlip,
            // must not dispose the bitmap that is still stored.
            if (!ReferenceEquals(result, entry.Bitmap))
            {
                entry.Bitmap.Dispose();
                entry.Bitmap = result;
            }
            return 0;
        }

        /// <summary>
        /// Draws the whole of source stretched onto a new bitmap of width x height. The new bitmap
        /// has the source's resolution, the given pixel format and optional colour attributes.
        /// </summary>
        private static Bitmap redraw(System.Drawing.Image source, int width, int height, InterpolationMode mode, PixelFormat format = PixelFormat.Format32bppArgb, ImageAttributes attributes = null)
        {
            var target = keepResolution(new Bitmap(width, height, format), source);
            using (var g = Graphics.FromImage(target))
            {
                g.InterpolationMode = mode;
                g.DrawImage(source, new Rectangle(0, 0, width, height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
            }
            return target;
        }

        /// <summary>
        /// Gives a copy the resolution of its source, else 96 dpi: libgdiplus leaves a copy at 0 dpi,
        /// which SetResolution refuses.
        /// </summary>
        private static Bitmap keepResolution(Bitmap copy, System.Drawing.Image source)
        {
            copy.SetResolution(source.HorizontalResolution > 0 ? source.HorizontalResolution : 96, source.VerticalResolution > 0 ? source.VerticalResolution : 96);
            return copy;
        }

        private static int bitDepth(Bitmap bitmap)
        {
            return System.Drawing.Image.GetPixelFormatSize(bitmap.PixelFormat);
        }

        /// <summary>
        /// The SafeFileHandle is made with ownsHandle false, so disposing the stream leaves the
        /// caller's descriptor open. Setting Position needs a seekable descriptor.
        /// </summary>
        private static Stream openDescriptor(IntPtr fd, long offset)
        {
            var stream = new FileStream(new SafeFileHandle(fd, false), FileAccess.Read);
            stream.Position = offset;
            return stream;
        }

        /// <summary>
        /// Opens the stream, runs work on it and always closes it. Read and decode failures become
        /// error codes instead of exceptions.
        /// </summary>
        private static int withStream(Func<Stream> open, Func<Stream, int> work)
        {
            try
            {
                using (var stream = open())
                    return work(stream);
            }
            catch (FileNotFoundException) { return (int)ObImgLibErrors.FILE_NOT_FOUND; }
            catch (IOException) { return (int)ObImgLibErrors.DISK_READ_ERROR; }
            catch (ArgumentException) { return (int)ObImgLibErrors.FORMAT_NOT_ALLOWED; }
            catch (OutOfMemoryException) { return (int)ObImgLibErrors.FORMAT_NOT_ALLOWED; }
        }

        /// <summary>
        /// Answers a new handle, or PAGE_NOT_FOUND for a page outside 0 to pages-1. Pages are
        /// counted from 0.
        /// </summary>
        private static int decodePage(Stream stream, int page)
        {
            using (var image = System.Drawing.Image.FromStream(stream))
            {
                int pages = pageCount(image);
                if (page < 0 || page >= pages)
                    return (int)ObImgLibErrors.PAGE_NOT_FOUND;
                // A single-page image may have no Page dimension, so a frame is selected only when
                // there is more than one.
                if (pages > 1)
                    image.SelectActiveFrame(FrameDimension.Page, page);
                // The new Bitmap copies the active frame. The stored image therefore no longer
                // depends on the stream, which is closed on return.
                return add(keepResolution(new Bitmap(image), image));
            }
        }

        /// <summary>
        /// Counts only pages. Formats whose frames lie on another dimension, such as GIF frames
        /// over time, count as 1.
        /// </summary>
        private static int pageCount(System.Drawing.Image image)
        {
            return image.FrameDimensionsList.Contains(FrameDimension.Page.Guid) ? image.GetFrameCount(FrameDimension.Page) : 1;
        }

        /// <summary>
        /// A single Read may return fewer than 8 bytes. The tests below only look at as many bytes
        /// as were read.
        /// </summary>
        private static int fileType(Stream stream)
        {
            var head = new byte[8];
            int read = stream.Read(head, 0, head.Length);
            return fileType(head, read);
        }

        /// <summary>
        /// Each test first checks that enough bytes were read. The TIFF test accepts both the
        /// little-endian form "II*\0" and the big-endian form "MM\0*".
        /// </summary>
        private static int fileType(byte[] head, int length)
        {
            if (length >= 4 && ((head[0] == 0x49 && head[1] == 0x49 && head[2] == 0x2A && head[3] == 0) || (head[0] == 0x4D && head[1] == 0x4D && head[2] == 0 && head[3] == 0x2A)))
                return (int)ImageFileType.TIFF;
            if (length >= 2 && head[0] == 0x42 && head[1] == 0x4D)
                return (int)ImageFileType.BMP_UNCOMPRESSED;
            if (length >= 3 && head[0] == 0xFF && head[1] == 0xD8 && head[2] == 0xFF)
                return (int)ImageFileType.JPEG;
            if (length >= 4 && head[0] == 0x89 && head[1] == 0x50 && head[2] == 0x4E && head[3] == 0x47)
                return (int)ImageFileType.PNG;
            if (length >= 3 && head[0] == 0x47 && head[1] == 0x49 && head[2] == 0x46)
                return (int)ImageFileType.GIF;
            return (int)ObImgLibErrors.FORMAT_NOT_ALLOWED;
        }

        /// <summary>
        /// Passing false for validateImageData lets GDI+ read the header without decoding all the
        /// pixels.
        /// </summary>
        private static int fileInfo(Stream stream, ref BITMAPINFOHEADER header)
        {
            using (var image = System.Drawing.Image.FromStream(stream, false, false))
            {
                // Compression, SizeImage and the colour counts stay 0 in the header.
                header.Size = (uint)Marshal.SizeOf(typeof(BITMAPINFOHEADER));
                header.Width = image.Width;
                header.Height = image.Height;
                header.Planes = 1;
                header.BitCount = (ushort)System.Drawing.Image.GetPixelFormatSize(image.PixelFormat);
                // Converts dots per inch to pixels per metre. For example, 96 / 0.0254 = 3779.5,
                // which rounds to 3780.
                header.XPelsPerMeter = (int)Math.Round(image.HorizontalResolution / 0.0254);
                header.YPelsPerMeter = (int)Math.Round(image.VerticalResolution / 0.0254);
                return 0;
            }
        }

        /// <summary>
        /// A held image never reports a transparent colour here: a valid handle always answers
        /// NO_TCOLOR_FOUND.
        /// </summary>
        internal static int IMGLOW_get_transp_color(int handle)
        {
            return get(handle) == null ? (int)ObImgLibErrors.BAD_HANDLE : (int)ObImgLibErrors.NO_TCOLOR_FOUND;
        }

        internal static int IMG_decompress_bitmap_fd(IntPtr fd, UInt32 offset, int page)
        {
            // The offset lets the decoder start at an image embedded inside a larger file.
            return withStream(() => openDescriptor(fd, offset), s => decodePage(s, page));
        }

        internal static int IMG_decompress_bitmap_mem(IntPtr buffer, int page)
        {
            // The block comes without its length; only the native decoders find its extent.
            return NotSupported;
        }

        /// <summary>
        /// A failure to convert the device-dependent bitmap is reported as NO_BITMAP_FOUND instead
        /// of an exception.
        /// </summary>
        internal static int IMG_create_handle_ddb(IntPtr bitmap, IntPtr palette)
        {
            try
            {
                return add(palette == IntPtr.Zero ? System.Drawing.Image.FromHbitmap(bitmap) : System.Drawing.Image.FromHbitmap(bitmap, palette));
            }
            catch (Exception e) when (e is ArgumentException || e is ExternalException || e is NotImplementedException)
            {
                return (int)ObImgLibErrors.NO_BITMAP_FOUND;
            }
        }

        /// <summary>
        /// Builds an image from a packed DIB: the BITMAPINFOHEADER followed by its pixel rows. Only
        /// uncompressed 24- and 32-bit data is accepted.
        /// </summary>
        internal static int IMG_create_handle(IntPtr bitmapInfoHeader)
        {
            var header = (BITMAPINFOHEADER)Marshal.PtrToStructure(bitmapInfoHeader, typeof(BITMAPINFOHEADER));
            if ((header.BitCount != 24 && header.BitCount != 32) || header.Compression != 0)
                return (int)ObImgLibErrors.PIXEL_DEPTH_UNSUPPORTED;
            int height = Math.Abs(header.Height);
            // Rows are padded to 4 bytes. For example, 3 pixels at 24 bits give (72 + 31) / 32 * 4
            // = 12 bytes.
            int stride = ((header.Width * header.BitCount + 31) / 32) * 4;
            // The pixels are taken to start right after the header, at header.Size, with no colour
            // table. That holds for the two depths accepted above.
            var bits = IntPtr.Add(bitmapInfoHeader, (int)header.Size);
            // Format32bppRgb ignores the fourth byte, so any alpha in the data is not kept.
            var format = header.BitCount == 24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppRgb;
            var target = new Bitmap(header.Width, height, format);
            var data = target.LockBits(new Rectangle(0, 0, header.Width, height), ImageLockMode.WriteOnly, format);
            var row = new byte[stride];
            for (int y = 0; y < height; y++)
            {
                // A positive height means the rows are stored bottom-up.
                int source = header.Height > 0 ? height - 1 - y : y;
                Marshal.Copy(IntPtr.Add(bits, source * stride), row, 0, stride);
                // Copies through a managed row buffer, since Marshal has no copy from one pointer
                // to another. Math.Min keeps the copy inside the locked row.
                Marshal.Copy(row, 0, IntPtr.Add(data.Scan0, y * data.Stride), Math.Min(stride, data.Stride));
            }
            target.UnlockBits(data);
            return add(target);
        }

        internal static int IMG_get_deskew_angle(int handle, ref int angle, int startAngle, int endAngle)
        {
            return NotSupported;
        }

        internal static int IMG_deskew_bitmap(int handle, int angle)
        {
            return NotSupported;
        }

        internal static int IMG_despeckle_bitmap(int handle, int dotSize)
        {
            return NotSupported;
        }

        /// <summary>
        /// Answers 1 when every pixel is pure black or pure white, and otherwise the bitmap's bit
        /// depth. Alpha is not looked at.
        /// </summary>
        internal static int IMGLOW_detect_color(int handle)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            var bitmap = entry.Bitmap;
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                {
                    var c = bitmap.GetPixel(x, y);
                    // Any pixel whose channels differ, or a gray between 0 and 255 such as
                    // (128,128,128), stops the scan at once.
                    if (c.R != c.G || c.G != c.B || (c.R != 0 && c.R != 255))
                        return bitDepth(bitmap);
                }
            return 1;
        }

        /// <summary>
        /// Fills in the size and depth and answers a pointer to a BITMAPINFOHEADER. On a bad handle
        /// it answers the error code as the pointer value.
        /// </summary>
        internal static IntPtr IMG_bitmap_info(int handle, ref int width, ref int height, ref int bitCount)
        {
            var entry = get(handle);
            if (entry == null)
                return new IntPtr((int)ObImgLibErrors.BAD_HANDLE);
            width = entry.Bitmap.Width;
            height = entry.Bitmap.Height;
            bitCount = bitDepth(entry.Bitmap);
            var header = new BITMAPINFOHEADER
            {
                Size = (uint)Marshal.SizeOf(typeof(BITMAPINFOHEADER)),
                Width = width,
                Height = height,
                Planes = 1,
                BitCount = (ushort)bitCount,
                XPelsPerMeter = (int)Math.Round(entry.Bitmap.HorizontalResolution / 0.0254),
                YPelsPerMeter = (int)Math.Round(entry.Bitmap.VerticalResolution / 0.0254),
            };
            // One block per handle is reused, so each call overwrites the header from the last
            // call. The pointer stays valid until IMG_delete_bitmap frees it.
            if (entry.Info == IntPtr.Zero)
                entry.Info = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BITMAPINFOHEADER)));
            Marshal.StructureToPtr(header, entry.Info, false);
            return entry.Info;
        }

        internal static int IMG_color_gray(int handle)
        {
            // Each row gives one input channel's share of every output channel. R, G and B
            // therefore all become 0.299R + 0.587G + 0.114B.
            var gray = new ColorMatrix(new[]
            {
                new[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                new[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                new[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                new[] { 0f, 0, 0, 1, 0 },
                new[] { 0f, 0, 0, 0, 1 },
            });
            return withMatrix(handle, gray);
        }

        internal static int IMG_invert_bitmap(int handle)
        {
            // Each channel becomes 1 minus itself: the -1 on the diagonal negates it, and the last
            // row adds 1. For example, full red (1,0,0) becomes (0,1,1).
            var invert = new ColorMatrix(new[]
            {
                new[] { -1f, 0, 0, 0, 0 },
                new[] { 0f, -1, 0, 0, 0 },
                new[] { 0f, 0, -1, 0, 0 },
                new[] { 0f, 0, 0, 1, 0 },
                new[] { 1f, 1, 1, 0, 1 },
            });
            return withMatrix(handle, invert);
        }

        /// <summary>
        /// Redraws at the same size through the colour matrix. The 24-bit output has no alpha
        /// channel, so transparency is dropped.
        /// </summary>
        private static int withMatrix(int handle, ColorMatrix matrix)
        {
            return replace(handle, b =>
            {
                using (var attributes = new ImageAttributes())
                {
                    attributes.SetColorMatrix(matrix);
                    return redraw(b, b.Width, b.Height, InterpolationMode.NearestNeighbor, PixelFormat.Format24bppRgb, attributes);
                }
            });
        }

        internal static int IMG_merge_bitmap_handle(int destHandle, int sourceHandle, int rasterOp, int x, int y)
        {
            var dest = get(destHandle);
            var source = get(sourceHandle);
            if (dest == null || source == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            // Only a plain copy is carried out. Every other raster operation answers NotSupported
            // before the image is touched.
            if (rasterOp != (int)ImageOperation.Copy)
                return NotSupported;
            // Graphics.FromImage cannot draw on an indexed bitmap, so the target is widened first.
            // The promote replaces dest.Bitmap on this same Entry, so the next line sees the new
            // bitmap.
            if ((dest.Bitmap.PixelFormat & PixelFormat.Indexed) != 0)
                IMG_promote_24(destHandle);
            using (var g = Graphics.FromImage(dest.Bitmap))
                g.DrawImageUnscaled(source.Bitmap, x, y);
            return 0;
        }

        internal static int IMG_merge_bitmap_alpha(int sourceHandle, IntPtr destInfo, int left, int top, int opaque)
        {
            return NotSupported;
        }

        /// <summary>
        /// Never converts anything. A bitmap already at 8 bits or more succeeds unchanged, and a
        /// shallower one answers NotSupported.
        /// </summary>
        internal static int IMG_promote_8(int handle)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            return bitDepth(entry.Bitmap) >= 8 ? 0 : NotSupported;
        }

        internal static int IMG_promote_24(int handle)
        {
            // A bitmap already at 24 bits or deeper is handed back as it is, so replace keeps it
            // and does not dispose it.
            return replace(handle, b => bitDepth(b) >= 24 ? b : b.Clone(new Rectangle(0, 0, b.Width, b.Height), PixelFormat.Format24bppRgb));
        }

        internal static int IMG_promote_32(int handle)
        {
            return replace(handle, b => bitDepth(b) >= 32 ? b : b.Clone(new Rectangle(0, 0, b.Width, b.Height), PixelFormat.Format32bppArgb));
        }

        internal static int IMG_flip_bitmapx(int handle)
        {
            return replace(handle, b => { b.RotateFlip(RotateFlipType.RotateNoneFlipX); return b; });
        }

        internal static int IMG_flip_bitmapy(int handle)
        {
            return replace(handle, b => { b.RotateFlip(RotateFlipType.RotateNoneFlipY); return b; });
        }

        internal static int IMG_resize_bitmap(int handle, int width, int height)
        {
            return replace(handle, b => redraw(b, width, height, InterpolationMode.NearestNeighbor));
        }

        internal static int IMG_resize_bitmap_bicubic(int handle, int width, int height)
        {
            return replace(handle, b => redraw(b, width, height, InterpolationMode.HighQualityBicubic));
        }

        internal static int IMG_resize_bitmap_interp(int handle, int width, int height)
        {
            return replace(handle, b => redraw(b, width, height, InterpolationMode.Bilinear));
        }

        /// <summary>
        /// Resizes first and converts to gray only if the resize did not answer a negative code.
        /// </summary>
        internal static int IMG_resize_to_gray(int handle, int width, int height)
        {
            int ret = IMG_resize_bitmap_interp(handle, width, height);
            return ret < 0 ? ret : IMG_color_gray(handle);
        }

        /// <summary>
        /// Shrinks the held image itself with bicubic filtering, the same as
        /// IMG_resize_bitmap_bicubic. No separate copy is made.
        /// </summary>
        internal static int IMG_create_thumbnail(int handle, int width, int height)
        {
            return replace(handle, b => redraw(b, width, height, InterpolationMode.HighQualityBicubic));
        }

        internal static int IMG_rotate_bitmap(int handle, int hundredthDegrees)
        {
            // Brings the angle into 0 to 359. For example, -9000 gives -90, then (-90 + 360) % 360
            // = 270. Likewise 36000 gives 0, which means no rotation.
            int degrees = ((hundredthDegrees / 100) % 360 + 360) % 360;
            // Only whole quarter turns can be done. 4500, which is 45 degrees, leaves 4500 after %
            // 9000 and answers NotSupported.
            if (hundredthDegrees % 9000 != 0)
                return NotSupported;
            var type = degrees == 90 ? RotateFlipType.Rotate90FlipNone : degrees == 180 ? RotateFlipType.Rotate180FlipNone : degrees == 270 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone;
            return replace(handle, b => { b.RotateFlip(type); return b; });
        }

        internal static int IMG_get_croprect(int handle, ref int x, ref int y, ref int width, ref int height)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            x = entry.Crop.X;
            y = entry.Crop.Y;
            width = entry.Crop.Width;
            height = entry.Crop.Height;
            return 0;
        }

        internal static int IMG_set_croprect(int handle, int x, int y, int width, int height)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            // The request is clamped to the image. For example, (-10,-10,50,50) on a 100x100 image
            // becomes (0,0,40,40). A rectangle that misses the image entirely is refused.
            var rect = Rectangle.Intersect(new Rectangle(x, y, width, height), new Rectangle(0, 0, entry.Bitmap.Width, entry.Bitmap.Height));
            if (rect.IsEmpty)
                return (int)ObImgLibErrors.BAD_DISPLAY_AREA;
            entry.Crop = rect;
            // The held image is cut down to the rectangle, so every later call works on the
            // cropped pixels only.
            return replace(handle, b => b.Clone(rect, b.PixelFormat));
        }

        internal static int IMG_display_bitmap_transp(int handle, IntPtr hdc, int x, int y, int width, int height, int color)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            // FromWin32 reads a COLORREF in 0x00BBGGRR order. The same colour is used as both ends
            // of the key range, so only that exact colour becomes transparent.
            var key = ColorTranslator.FromWin32(color);
            using (var g = Graphics.FromHdc(hdc))
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorKey(key, key);
                // Stretches the whole image to fit the target rectangle on the device context.
                g.DrawImage(entry.Bitmap, new Rectangle(x, y, width, height), 0, 0, entry.Bitmap.Width, entry.Bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
            return 0;
        }

        /// <summary>
        /// A non-zero value for inside fills the rectangle with color. Zero fills everything in the
        /// image outside the rectangle.
        /// </summary>
        internal static int IMG_erase_rect(int handle, int x, int y, int width, int height, int color, int inside)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            // The bitmap is widened because Graphics.FromImage rejects indexed formats. The
            // promote swaps the bitmap on this same entry, so entry.Bitmap below is the new one.
            if ((entry.Bitmap.PixelFormat & PixelFormat.Indexed) != 0)
                IMG_promote_24(handle);
            using (var g = Graphics.FromImage(entry.Bitmap))
            using (var brush = new SolidBrush(ColorTranslator.FromWin32(color)))
            using (var region = new Region(new Rectangle(x, y, width, height)))
            {
                if (inside == 0)
                    region.Complement(new Rectangle(0, 0, entry.Bitmap.Width, entry.Bitmap.Height));
                g.FillRegion(brush, region);
            }
            return 0;
        }

        internal static int IMGLOW_set_rop(int handle, int rasterOp)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            entry.Rop = rasterOp;
            return 0;
        }

        internal static int IMG_save_bitmap(int handle, string fileName, int fileType)
        {
            return save(handle, fileType, (bitmap, format, codec, parameters) =>
            {
                if (codec == null)
                    bitmap.Save(fileName, format);
                else
                    bitmap.Save(fileName, codec, parameters);
            });
        }

        /// <summary>
        /// Writes the image, as <paramref name="buffer"/>'s block can hold it, and answers the bytes
        /// used, or DISK_FULL when the block is too small: the block's size is the one its allocator
        /// reports (Marshal.AllocHGlobal allocates with malloc under Mono).
        /// </summary>
        internal static int IMG_save_bitmap_mem(int handle, IntPtr buffer, int fileType)
        {
            // Set inside the callback. It is read only after save has answered a result that is
            // not negative.
            byte[] bytes = null;
            int result = save(handle, fileType, (bitmap, format, codec, parameters) =>
            {
                using (var stream = new MemoryStream())
                {
                    if (codec == null)
                        bitmap.Save(stream, format);
                    else
                        bitmap.Save(stream, codec, parameters);
                    bytes = stream.ToArray();
                }
            });
            if (result < 0)
                return result;
            // The bytes are written only when they are strictly fewer than the block's usable
            // size. Otherwise nothing is copied.
            if ((ulong)bytes.Length >= malloc_usable_size(buffer).ToUInt64())
                return (int)ObImgLibErrors.DISK_FULL;
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            return bytes.Length;
        }

        [DllImport("libc")]
        private static extern UIntPtr malloc_usable_size(IntPtr block);

        /// <summary>
        /// Maps the file type to a GDI+ format and encoder settings, then hands both to write.
        /// Types not listed answer FORMAT_NOT_ALLOWED.
        /// </summary>
        private static int save(int handle, int fileType, Action<Bitmap, ImageFormat, ImageCodecInfo, EncoderParameters> write)
        {
            var entry = get(handle);
            if (entry == null)
                return (int)ObImgLibErrors.BAD_HANDLE;
            var type = (ImageFileType)fileType;
            ImageFormat format;
            var parameters = new EncoderParameters(1);
            switch (type)
            {
                case ImageFileType.BMP_UNCOMPRESSED: format = ImageFormat.Bmp; break;
                case ImageFileType.GIF: format = ImageFormat.Gif; break;
                case ImageFileType.PNG: format = ImageFormat.Png; break;
                case ImageFileType.JPEG:
                    format = ImageFormat.Jpeg;
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)JpegCompressionQuality);
                    break;
                case ImageFileType.TIFF_UNCOMPRESSED:
                    format = ImageFormat.Tiff;
                    parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionNone);
                    break;
                case ImageFileType.TIFF_LZW:
                    format = ImageFormat.Tiff;
                    parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
                    break;
                default:
                    return (int)ObImgLibErrors.FORMAT_NOT_ALLOWED;
            }
            // The codec is looked up for every type. It is passed on only when an encoder
            // parameter was set, which is only for JPEG and the two TIFF types; the others save by
            // format alone.
            var codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == format.Guid);
            try
            {
                write(entry.Bitmap, format, parameters.Param[0] == null ? null : codec, parameters);
            }
            catch (ExternalException)
            {
                return (int)ObImgLibErrors.CANT_CREATE_FILE;
            }
            return 0;
        }

        internal static int IMG_bayer_mono(int handle) { return NotSupported; }
        internal static int IMG_octree_color(int handle, int bitsPerPixel, IntPtr palette, int colors) { return NotSupported; }
        internal static int IMG_thresh_mono(int handle, int threshold) { return NotSupported; }
        internal static int IMG_mediancut_color(int handle) { return NotSupported; }
        internal static int IMG_cmyk_to_rgb(int handle) { return NotSupported; }
        internal static int IMG_halftone_mono(int handle) { return NotSupported; }
        internal static int IMG_diffusion_mono(int handle) { return NotSupported; }
        internal static int IMG_diffusion_color(int handle) { return NotSupported; }

        /// <summary>
        /// The entry is removed under the lock and its resources are freed after it. Once removed,
        /// a handle cannot be looked up again.
        /// </summary>
        internal static int IMG_delete_bitmap(int handle)
        {
            Entry entry;
            lock (_lock)
            {
                if (!_images.TryGetValue(handle, out entry))
                    return (int)ObImgLibErrors.BAD_HANDLE;
                _images.Remove(handle);
            }
            entry.Bitmap.Dispose();
            if (entry.Info != IntPtr.Zero)
                Marshal.FreeHGlobal(entry.Info);
            return 0;
        }

        internal static int IMGLOW_get_pages_mem(IntPtr memory)
        {
            return NotSupported;
        }

        internal static int IMGLOW_get_pages_fd(IntPtr fd)
        {
            // Always reads from the start of the descriptor. The same page-counting rule as
            // pageCount applies.
            return withStream(() => openDescriptor(fd, 0), s => { using (var image = System.Drawing.Image.FromStream(s, false, false)) return pageCount(image); });
        }

        internal static int IMGLOW_get_pages(string fileName)
        {
            return withStream(() => File.OpenRead(fileName), s => { using (var image = System.Drawing.Image.FromStream(s, false, false)) return pageCount(image); });
        }

        internal static int IMGLOW_get_fileinfo_fd(IntPtr fd, ref BITMAPINFOHEADER header)
        {
            // A ref parameter cannot be captured by a lambda, so the header is filled in a local
            // and copied out. On failure the caller gets a zeroed header.
            var info = new BITMAPINFOHEADER();
            int ret = withStream(() => openDescriptor(fd, 0), s => fileInfo(s, ref info));
            header = info;
            return ret;
        }

        internal static int IMGLOW_get_fileinfo(string fileName, ref BITMAPINFOHEADER header)
        {
            var info = new BITMAPINFOHEADER();
            int ret = withStream(() => File.OpenRead(fileName), s => fileInfo(s, ref info));
            header = info;
            return ret;
        }

        internal static int IMGLOW_get_filetype_fd(IntPtr fd)
        {
            return withStream(() => openDescriptor(fd, 0), fileType);
        }

        internal static int IMGLOW_get_filetype(string fileName)
        {
            return withStream(() => File.OpenRead(fileName), fileType);
        }

        /// <summary>
        /// Reads only as far as the signature needs. Two bytes are enough for BMP. Two more are
        /// read only when the first two begin a longer signature, so at most four bytes are read.
        /// For example, "BM" stops after two bytes and answers BMP.
        /// </summary>
        internal static int IMGLOW_get_filetype_mem(IntPtr memory)
        {
            // Every signature tested is decided within its first bytes, and each test stops at the
            // first byte that does not match.
            var head = new byte[8];
            int length = 0;
            for (; length < 2; length++)
                head[length] = Marshal.ReadByte(memory, length);
            bool longer = (head[0] == 0x49 && head[1] == 0x49) || (head[0] == 0x4D && head[1] == 0x4D) || (head[0] == 0xFF && head[1] == 0xD8) || (head[0] == 0x89 && head[1] == 0x50) || (head[0] == 0x47 && head[1] == 0x49);
            for (; longer && length < 4; length++)
                head[length] = Marshal.ReadByte(memory, length);
            return fileType(head, length);
        }

        /// <summary>
        /// Records the values in static fields shared by all handles and always answers 0.
        /// </summary>
        internal static int IMGLOW_set_document_input(int dpi, int bitsPerPixel, int format)
        {
            _documentDpi = dpi;
            _documentBits = bitsPerPixel;
            _documentFormat = format;
            return 0;
        }

        /// <summary>
        /// Stores the page size in static fields and always answers 0.
        /// </summary>
        internal static int IMGLOW_set_pdf_output(double width, double height)
        {
            _pdfWidth = width;
            _pdfHeight = height;
            return 0;
        }
    }
}
