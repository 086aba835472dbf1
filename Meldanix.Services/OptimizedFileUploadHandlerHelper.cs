using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Xml;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Services
{
    public class OptimizedFileUploadHandlerHelper
    {
        private static uint _maxRequestSize = 0;
        private const string WebConfigName = "web.config";
        private const int ByteMultiplier = 1024;
        private const string IIS7_5 = "Microsoft-IIS/7.5";
        private const string IIS7 = "Microsoft-IIS/7";

        /// <summary>
        /// <para>Use this instead of HttpRequest.MaxRequestLength</para>
        /// The framework's implementation only looks at the httpRuntime
        /// section of the web.config file.  IIS7.5 uses a separate section
        /// of the web.config to correctly determine it's max file size that
        /// it will upload.  This method determines what the correct max
        /// value to use is and allows the OptimizedFileUploadHandler to
        /// correctly set it's max size before starting it's upload.
        /// </summary>
        /// <param name="request">HttpRequest containing server variables.</param>
        /// <returns>The number of bytes that the server will attempt to process.</returns>
        public static uint GetMaxRequestLength( HttpRequest request )
        {
            try
            {
                if ( _maxRequestSize > 0 )
                {
                    return _maxRequestSize;
                }
                uint requestLimitsMaxLength = 30000000;
                uint httpRuntimeMaxLength = 4096;

                System.Web.Configuration.HttpRuntimeSection config =
                ConfigurationManager.GetSection("system.web/httpRuntime")
                    as System.Web.Configuration.HttpRuntimeSection;

                if ( config != null )
                {
                    httpRuntimeMaxLength = (uint)( config.MaxRequestLength * ByteMultiplier );
                }

                string webConfigPath = Path.Combine( request.PhysicalApplicationPath, WebConfigName );

                var settings = new XmlReaderSettings { XmlResolver = null };
                // configure the reader to disable XXE
                settings.DtdProcessing = DtdProcessing.Ignore;

                using ( XmlReader reader = XmlReader.Create( webConfigPath, settings ) )
                {

                    string serverSoftware = request.ServerVariables["SERVER_SOFTWARE"];
                    if ( string.Compare( IIS7, serverSoftware, true ) == 0 ||
                        string.Compare( IIS7_5, serverSoftware, true ) == 0 )
                    {
                        uint requestSize = 0;

                        if ( reader.ReadToDescendant( "requestLimits" ) )
                        {
                            string value = reader.GetAttribute( "maxAllowedContentLength" );
                            if ( !string.IsNullOrWhiteSpace( value ) )
                            {
                                uint.TryParse( value, out requestSize );
                            }
                        }


                        if ( requestSize == 0 )
                        {
                            ErrorViewerWriter.Write(
                                -1,
                                "Your server is running a version of IIS that requires " +
                                "an additional section be utilized for file upload." +
                                "Please verify you have correctly identified and " +
                                "enabled this section.",
                                Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                        else
                        {
                            requestLimitsMaxLength = requestSize;
                        }
                    }
                    else
                    {
                        requestLimitsMaxLength = uint.MaxValue;
                    }
                }

                _maxRequestSize = Math.Min( httpRuntimeMaxLength, requestLimitsMaxLength );
            }
            catch
            {
            }

            return _maxRequestSize;
        }
    }
}
