/*
 * Runs the image rendering service as a named-pipe server whose name is the first command-line
 * argument. Each request arrives as an ImageProperties object, goes to the shared ImageManager
 * through DoImageCommand, and the same object is pushed back to the client as the reply. All log
 * output goes through ImageServiceLogging under one logging profile.
 */
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Rendering.Common;
using Microsoft.Extensions.Logging;
using NamedPipeCore;
using PIM;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading.Tasks;

namespace Meldanix.Rendering.ImageService
{
    public static class ImageServiceLogging
    {
        internal static Microsoft.Extensions.Logging.ILogger _logger;
        const string PROFILE = "image-rendering-pim";
        /// <summary>
        /// Runs on the first use of any logging member, so the first debug call in Main sets
        /// _logger and writes the "Logger Online" line before the startup message.
        /// </summary>
        static ImageServiceLogging()
        {
            _logger = Meldanix.Logging.Logger.ILogger;

            LogInfoMessage("Meldanix Image Rendering Service Logger Online");
        }
        public static void LogErrorMessage(string message)
        {
            _logger.LogWithProfile(LogLevel.Error, PROFILE, message);
        }

        public static void LogInfoMessage(string message)
        {
            _logger.LogWithProfile(LogLevel.Information, PROFILE, message);
        }

        public static void LogDebugMessage(string message)
        {
            _logger.LogWithProfile(LogLevel.Debug, PROFILE, message);
        }
    }

    class Program
    {
        private static string _pipeName = String.Empty;
        private static ImageManager _imageManager = new ImageManager();
        private static NamedPipeServer<ImageProperties, ImageProperties> _server = null;

        static void Main(string[] args)
        {
            // Logged before the pipe name is read, so the brackets here are always empty.
            ImageServiceLogging.LogDebugMessage(String.Format("Meldanix Image Rendering Service [{0}] started.", _pipeName));
            _pipeName = getPipeName(args);
            _server = new NamedPipeServer<ImageProperties, ImageProperties>(_pipeName, ClientMessage);
            
            ImageServiceLogging.LogInfoMessage(String.Format("Meldanix Image Rendering Service [{0}] online.", _pipeName));
            PIM.PIMManager.EndWithHost();
            _server.Start();
        }

        private static async Task ClientMessage(NamedPipeConnection<ImageProperties, ImageProperties> connection, ImageProperties props)
        {

            try
            {
                // The call is synchronous, and the reply is the request object itself, sent only
                // after the command has run.
                _imageManager.DoImageCommand(props);                
                await connection.PushMessage(props).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Any failure, from the command or from pushing the reply, is logged with its full
                // text and then passed on to the pipe server.
                ImageServiceLogging.LogErrorMessage(e.ToString());
                throw e;
            }
        }

        /// <summary>
        /// With no arguments this throws before any server exists. When there are several
        /// arguments, only the first is used.
        /// </summary>
        private static string getPipeName(string[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("Unable to launch Meldanix.Rendering.ImageService, no parameters provided");
            }
            return args[0];
        }
    }
}
