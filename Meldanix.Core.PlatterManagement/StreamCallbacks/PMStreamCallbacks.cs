/*
 * Exposes one managed stream to native page handlers as three cdecl callbacks: read, seek and
 * length. Their function pointers are packed into a PageHandlerMarshalPackage together with the
 * page count, handler type, parsing flags and search bits. Every package from one instance points
 * at the same delegates, and so at the same stream and its position. Overloads without a handler
 * type build AFP packages with parsing flags 0; the PCL and search packages leave the page number
 * at 0.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Meldanix.Core.PlatterManagement.StreamCallbacks
{
    /// <summary>
    /// Lets the native page handlers read a managed stream: its read, seek and length calls are
    /// handed to the native code as function pointers in a <see cref="PageHandlerMarshalPackage"/>.
    /// Keep this object alive while the native call runs.
    /// </summary>
    public class PMStreamCallbacks
    {
        /// <summary>
        /// Handler type codes written into the package; 0 and 1 are the only ones this class
        /// chooses itself.
        /// </summary>
        private const int HandlerTypeAFP = 0;
        private const int HandlerTypePCL = 1;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int ReadDelegate(IntPtr buffer, int count);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate long SeekDelegate(long offset, int origin);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate long LengthDelegate();

        private readonly Stream _stream;
        /// <summary>
        /// Kept in fields so the delegates stay reachable. The marshalled pointers do not keep them
        /// alive, and a collected delegate would leave native code calling a dangling pointer.
        /// </summary>
        private readonly ReadDelegate _read;
        private readonly SeekDelegate _seek;
        private readonly LengthDelegate _length;

        public PMStreamCallbacks(Stream stream)
        {
            _stream = stream;
            _read = read;
            _seek = seek;
            _length = length;
        }

        public PageHandlerMarshalPackage CreateMarshalPackageForPageHandler(DocumentPage page, IGetPageProperties properties)
        {
            return CreateMarshalPackageForPageHandler(page, properties, HandlerTypeAFP, 0L);
        }

        public PageHandlerMarshalPackage CreateMarshalPackageForPageHandler(DocumentPage page, CrossReferenceProperties properties)
        {
            return CreateMarshalPackageForPageHandler(page, properties, HandlerTypeAFP, 0L);
        }

        public PageHandlerMarshalPackage CreateMarshalPackageForPageHandler(DocumentPage page, IGetPageProperties properties, int handlerType, long parsingFlags)
        {
            // A page number missing from the general properties becomes 0.
            var package = createPackage(page, handlerType, parsingFlags, 0);
            package.PageNumber = properties.GeneralProperties.PageNumber.GetValueOrDefault();
            return package;
        }

        public PageHandlerMarshalPackage CreateMarshalPackageForPageHandler(DocumentPage page, CrossReferenceProperties properties, int handlerType, long parsingFlags)
        {
            var package = createPackage(page, handlerType, parsingFlags, 0);
            package.PageNumber = properties.PageNumber;
            return package;
        }

        /// <summary>For a text search over the whole file.</summary>
        public PageHandlerMarshalPackage CreateMarshalPackageForPageHandler(DocumentPage page, int handlerType, long parsingFlags, int searchParameters)
        {
            return createPackage(page, handlerType, parsingFlags, searchParameters);
        }

        /// <summary>For counting the pages of a stored PCL file.</summary>
        public PageHandlerMarshalPackage CreateMarshalPackageForPCLPageCount(DocumentPage page)
        {
            return createPackage(page, HandlerTypePCL, 0L, 0);
        }

        /// <summary>For counting the pages of a PCL file being imported (no page yet).</summary>
        public PageHandlerMarshalPackage CreateMarshalPackageForPCLImport()
        {
            return createPackage(null, HandlerTypePCL, 0L, 0);
        }

        private PageHandlerMarshalPackage createPackage(DocumentPage page, int handlerType, long parsingFlags, int searchParameters)
        {
            // A null page, as in the PCL import case, gives PageCount 0; UpdatePageCount on the
            // package can set it later.
            return new PageHandlerMarshalPackage
            {
                ReadCallback = Marshal.GetFunctionPointerForDelegate(_read),
                SeekCallback = Marshal.GetFunctionPointerForDelegate(_seek),
                LengthCallback = Marshal.GetFunctionPointerForDelegate(_length),
                PageCount = page == null ? 0 : (int)page.PageCount,
                HandlerType = handlerType,
                ParsingFlags = parsingFlags,
                SearchParameters = searchParameters,
            };
        }

        private int read(IntPtr buffer, int count)
        {
            // A new buffer of count bytes is allocated on each call. Only the bytes actually read
            // are copied to the native buffer, and that number is returned; it may be fewer than
            // count, and it is 0 at end of stream.
            var bytes = new byte[count];
            int read = _stream.Read(bytes, 0, count);
            Marshal.Copy(bytes, 0, buffer, read);
            return read;
        }

        private long seek(long offset, int origin)
        {
            // The native origin value is cast straight to SeekOrigin, so 0, 1 and 2 mean Begin,
            // Current and End.
            return _stream.Seek(offset, (SeekOrigin)origin);
        }

        private long length()
        {
            // Read on each call, so a stream that grows is reported at its current length.
            return _stream.Length;
        }
    }
}
