/*
 * Dispatches PDF commands to private handler methods found by reflection. The constructor
 * initialises the PDF library for the given directory. It then maps each command value to the
 * non-public instance method tagged with PDFProxyCommandAttribute. DoPDFCommand looks up the
 * handler for props.PDFCommand, opens props.File as a read stream when the attribute asks for
 * stream input, and invokes the handler. Results go back through props, and failures are recorded
 * on props.Response instead of being thrown. Each handler creates and disposes its own IPDF
 * instance.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.PDF;
using Meldanix.Rendering.Common;

namespace Meldanix.Rendering.PDFService
{
    public class PDFManager
    {
        private const int _bufferSize = 4096;

        /// <summary>
        /// Filled only in the constructor and read by DoPDFCommand. If two methods carry the same
        /// Command, whichever reflection enumerates last replaces the earlier one.
        /// </summary>
        private ConcurrentDictionary<PDFCommand, MethodInfo> _commands = new ConcurrentDictionary<PDFCommand, MethodInfo>();

        public PDFManager(string libraryDirectory)
        {
            // Runs before the method scan, so the library is ready before any handler can be
            // dispatched.
            DatalogicsPDF.InitializePDFLibraryInstance(libraryDirectory, false);

            // Only non-public instance methods are scanned. A tagged public or static method would
            // never be registered and its command would fail at lookup.
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).Where(m => m.GetCustomAttributes().OfType<PDFProxyCommandAttribute>().Any()))
            {
                // The attribute does not allow multiple uses, so a method carries at most one and
                // First takes it.
                PDFProxyCommandAttribute attribute = m.GetCustomAttributes<PDFProxyCommandAttribute>().First();
                _commands[attribute.Command] = m;
            }
        }

        public void DoPDFCommand(PDFProperties props)
        {
            try
            {
                // An unregistered command, including the attribute's default None, makes the
                // indexer throw KeyNotFoundException. The catch below turns that into an error
                // response.
                MethodInfo method = _commands[props.PDFCommand];

                // The attribute is read again on every call rather than cached with the
                // MethodInfo.
                if (method.GetCustomAttributes<PDFProxyCommandAttribute>().First().StreamInput)
                {
                    // The input is opened read-only but shared for read, write and delete, so
                    // other holders of the file are not blocked. The stream is disposed as soon as
                    // the handler returns, so a handler must not keep it.
                    using (FileStream fs = new FileStream(props.File, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
                    {
                        // The argument order (stream, props) must match every StreamInput
                        // handler's signature. Otherwise Invoke throws, and the catch reports it.
                        method.Invoke(this, new object[] { fs, props });
                    }
                }
                else
                {
                    method.Invoke(this, new object[] { props });
                }
            }
            catch (Exception e)
            {
                // Reflection wraps a handler's exception in TargetInvocationException, so the
                // inner message is reported. Failures outside the handler, such as a missing
                // command or an unopenable file, fall back to e.Message.
                props.Response.Exception = (e as TargetInvocationException)?.InnerException?.Message ?? e.Message;
                props.Response.Error = true;
            }
        }

        /// <summary>
        /// Returns a fresh library object on each call. Every handler wraps it in using, so nothing
        /// is shared between commands.
        /// </summary>
        private IPDF GetPDFInstance()
        {
            return new DatalogicsPDF();
        }

        [PDFProxyCommand(Command = PDFCommand.GetPageCount, StreamInput = true)]
        private void GetPageCount(Stream stream, PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                props.PageCount = pdf.GetPageCount(stream);
            }
        }

        [PDFProxyCommand(Command = PDFCommand.EnumerateAvailableFonts)]
        private void EnumerateAvailableFonts(PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                pdf.EnumerateAvailableFonts(props.Fonts);
            }
        }

        [PDFProxyCommand(Command = PDFCommand.GetImage, StreamInput = true)]
        private void GetImage(Stream stream, PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                props.Image = pdf.GetImage(stream, props.PageNumber, props.ImageRenderingProperties);
            }
        }

        [PDFProxyCommand(Command = PDFCommand.GeneratePacket, StreamInput = true)]
        private void GeneratePacket(Stream stream, PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                using (Stream uncompressedFileStream = pdf.GeneratePDFPacket(stream, props.PacketGenerationProperties))
                {
                    // FileMode.Create creates the output file or truncates an existing one, using
                    // the 4096-byte buffer.
                    using (FileStream fs = new FileStream(props.OutputFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, PDFManager._bufferSize))
                    {
                        // Write out the decompressed packet
                        uncompressedFileStream.CopyTo(fs);
                        fs.Seek(0, SeekOrigin.Begin);
                    }
                }
            }
        }

        [PDFProxyCommand(Command = PDFCommand.ConvertXPSToPDF)]
        private void ConvertXPSToPDF(PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                using (Stream fileStream = pdf.ConvertXPSToPDF(props.File))
                {
                    using (Stream pdfFile = File.Open(props.OutputFile, FileMode.Create, FileAccess.Write, FileShare.Write))
                    {
                        fileStream.CopyTo(pdfFile);
                        fileStream.Seek(0, SeekOrigin.Begin);
                    }
                }
            }
        }

        [PDFProxyCommand(Command = PDFCommand.CreatePDF)]
        private void CreatePDF(PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                // The path the library returns overwrites whatever OutputFile the caller supplied.
                props.OutputFile = pdf.CreatePDF(props.InputFiles);
            }
        }

        [PDFProxyCommand(Command = PDFCommand.CreateTiffFromPDFStream, StreamInput = true)]
        private void CreateTiffFromPDFStream(Stream stream, PDFProperties props)
        {
            // Passed by ref so the library can report the resolution it used. The value is copied
            // to props.DPI only after the TIFF has been written.
            int resolution = 0;
            using (IPDF pdf = GetPDFInstance())
            {
                using (Stream fileStream = pdf.CreateTiffFromPDFStream(stream, ref resolution))
                {
                    using (FileStream fs = new FileStream(props.OutputFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, PDFManager._bufferSize))
                    {
                        fileStream.CopyTo(fs);
                        fs.Seek(0, SeekOrigin.Begin);
                    }
                    props.DPI = resolution;
                }
            }
        }

        [PDFProxyCommand(Command = PDFCommand.ProcessPDF, StreamInput = true)]
        private void ProcessPDF(Stream stream, PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                // Output is buffered in memory, so OutputFile is created or truncated only when
                // processing succeeds.
                using (Stream fileStream = new MemoryStream())
                {
                    bool success = pdf.ProcessPDF(stream, fileStream, props.PageAssemblies, props.Watermarks);
                    props.IsCommandSuccessful = success;

                    if (success)
                    {
                        // After the library writes, the position may be at the end. CopyTo reads
                        // from the current position, so without this rewind an empty file would be
                        // written.
                        if (fileStream.CanSeek)
                        {
                            fileStream.Seek(0, SeekOrigin.Begin);
                        }

                        using (FileStream fs = new FileStream(props.OutputFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, PDFManager._bufferSize))
                        {
                            fileStream.CopyTo(fs);
                            fs.Seek(0, SeekOrigin.Begin);
                        }
                    }
                }
            }
        }

        [PDFProxyCommand(Command = PDFCommand.GetPageInfo, StreamInput = true)]
        private void GetPageInfo(Stream stream, PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                pdf.GetPageInfo(stream, props.PageInfoProperties);
            }
        }

        [PDFProxyCommand(Command = PDFCommand.GetPDFFromStream, StreamInput = true)]
        private void GetPDFFromStream(Stream stream, PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                props.OutputFile = pdf.GetPDFFromStream(stream, props.PageNumber, props.PDFContentType);
            }
        }

        [PDFProxyCommand(Command = PDFCommand.ApplyMarkupsToPDF, StreamInput = true)]
        private void ApplyMarkupsToPDF(Stream stream, PDFProperties props)
        {
            using (IPDF pdf = GetPDFInstance())
            {
                props.OutputFile = pdf.ApplyMarkupsToPDF(stream, props.MarkupFiles, props.BypassEditLicense);
            }
        }

        /// <summary>
        /// The Dispose command maps to an empty handler. Dispatching it succeeds and changes
        /// nothing, and the library instance initialised in the constructor is left as is.
        /// </summary>
        [PDFProxyCommand(Command = PDFCommand.Dispose)]
        private void DisposePDFManager(PDFProperties props)
        {
        }
    }
}
