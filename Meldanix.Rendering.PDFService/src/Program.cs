/*
 * Runs the PDF rendering service as a named-pipe server named by the first command-line argument.
 * Each PDFProperties request is handled by a PDFManager rooted at the process's current directory,
 * then sent back as the reply.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using NamedPipeCore;
using Meldanix.Rendering.Common;

namespace Meldanix.Rendering.PDFService
{
    class Program
    {
        private static string _pipeName = String.Empty;
        private static PDFManager _pdfManager = null;
        private static NamedPipeServer<PDFProperties, PDFProperties> _server = null;

        static void Main(string[] args)
        {
            PDFServiceLogging.LogDebugMessage($"Meldanix PDF Rendering Service [{_pipeName}] started.");
            _pipeName = getPipeName(args);

            // Created before the server, so ClientMessage never sees the initial null.
            _pdfManager = new PDFManager(Directory.GetCurrentDirectory());
            _server = new NamedPipeServer<PDFProperties, PDFProperties>(_pipeName, ClientMessage);
            PDFServiceLogging.LogInfoMessage($"Meldanix PDF Rendering Service [{_pipeName}] online.");
            PIM.PIMManager.EndWithHost();
            _server.Start();
        }

        private static async Task ClientMessage(NamedPipeConnection<PDFProperties, PDFProperties> connection, PDFProperties props)
        {
            try
            {
                _pdfManager.DoPDFCommand(props);
                await connection.PushMessage(props).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Errors are logged and then passed on to the pipe server.
                PDFServiceLogging.LogErrorMessage(e.ToString());
                throw e;
            }
        }

        private static string getPipeName(string[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("Unable to launch Meldanix.Rendering.PDFService, no parameters provided");
            }

            return args[0];
        }
    }
}
