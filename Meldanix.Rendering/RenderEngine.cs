using System.IO;
using Meldanix.Logging;
using Meldanix.Rendering.Annotations;
using Meldanix.Rendering.ProxyObjects;
using Meldanix.Drawing;
using Meldanix.PDF;
using PIM;

namespace Meldanix.Rendering
{
    /// <summary>
    /// This class acts as the entry point for all rendering operations.  It allows a consumer to request an AnnotationRenderer, 
    /// RedactionRenderer, and consume an Isolated Image process for shared dependent components.
    /// </summary>
    public static class RenderEngine
    {
        /// <summary>
        /// Used to grab an IAnnotationRenderer processor depending on the environment's isolated image process configuration and a boolean param.
        /// </summary>
        /// <param name="useIsolation">Set to false to return an in process, managed annotation renderer.</param>
        public static IAnnotationRenderer GetAnnotationRenderer(bool useIsolation = true)
        {
            // Both the caller's flag and the configured isolation setting must be true for the
            // proxy; either one false gives the in-process renderer.
            if (useIsolation && ImageWorkerSettings.UseIsolatedImageProcess)
                return new ProxyAnnotationRenderer();

            return AnnotationRendererFactory.GetAnnotationRenderer();
        }

        /// <summary>
        /// Used to grab an IRedactionRenderer depending on wether an Isolated Image Process is used or not as set in the config
        /// </summary>
        public static IRedactionRenderer GetRedactionRenderer()
        {
            if (ImageWorkerSettings.UseIsolatedImageProcess)
                return new ProxyRedactionRenderer();

            return RedactionRenderer.GetRedactionRenderer();
        }

        /// <summary>
        /// Null means the PDF setting has not been read yet; it is filled on the first PDFService
        /// call and then reused for the life of the process.
        /// </summary>
        private static bool? _useIsolatedPDFProcess = null;
        internal static class ImageWorkerSettings
        {
            public static bool UseIsolatedImageProcess = false;
            /// <summary>
            /// Reassigns the public flag from configuration, so calling it again overrides any
            /// value set directly on UseIsolatedImageProcess.
            /// </summary>
            internal static void checkImageIsolationSettingInConfig()
            {
                UseIsolatedImageProcess = PIMManager.UseObImgLibPIM();
            }

            /// <summary>
            /// The image setting is read once, when ImageWorkerSettings is first touched, unlike
            /// the PDF setting, which is read lazily by PDFService.
            /// </summary>
            static ImageWorkerSettings()
            {
                checkImageIsolationSettingInConfig();
            }
        }

        /// <summary>
        /// Reads the PDF isolation setting from the config by determining if UseDataLogicsPIM is true/false.
        /// </summary>
        internal static void checkPDFIsolationSettingInConfig()
        {
            _useIsolatedPDFProcess = PIMManager.UseDataLogicsPIM();
        }

        /// <summary>
        /// Returns an IPDF depending on the isolation and Datalogic settings in the config file. Returns an isolated proxy 
        /// if the datalogics isolation setting is true, returns a direct DatalogicsPDF if Datalogics isolation setting is 
        /// false, and returns a direct pdf from DatalogicsPDF if the setting is not present.
        /// </summary>
        public static IPDF PDFService() 
        {
            // Only reads the configuration when no value is cached yet, so later configuration
            // changes are not seen unless checkPDFIsolationSettingInConfig is called again.
            if (!_useIsolatedPDFProcess.HasValue)
            {
                checkPDFIsolationSettingInConfig();
            }
            // A null or false setting both fall through to the direct DatalogicsPDF.
            if (_useIsolatedPDFProcess.HasValue && _useIsolatedPDFProcess.Value)
            {
                return new ProxyPDF();
            }
            return new DatalogicsPDF();
        }

        /// <summary>
        /// Defines a common entry point for image operations.
        /// </summary>
        public static class Image
        {
            /// <summary>
            /// Write-only: the value is pushed to both the in-process thread setting and the proxy
            /// setting, so either path sees it whichever isolation mode is active.
            /// </summary>
            public static bool PreventSizeReduction
            {
                set
                {
                    Meldanix.Drawing.Image.PreventSizeReductionOnThread = value;
                    ProxyImage.PreventSizeReduction = value;
                }
            }
            /// <summary>
            /// Turns the first page of a stream into an <see cref="Meldanix.Drawing.IImage"/>.
            /// </summary>
            public static IImage FromStream(System.IO.Stream stream)
            {
                return FromStream(stream, 0, 0);
            }

            /// <summary>
            /// Turns a page of a stream into an <see cref="Meldanix.Drawing.IImage"/> given the page
            /// offset, without parsing the tiff header.
            /// </summary>
            public static IImage FromStream(System.IO.Stream stream, long offset, long pageNumber)
            {
                return FromStream(stream, offset, pageNumber, false, null);
            }

            /// <summary>
            /// Turns a stream and TiffHeaderInfoCacheItem parsing information into 
            /// an <see cref="Meldanix.Drawing.IImage"/>
            /// given the page offset.
            /// </summary>
            public static IImage FromStream(
                System.IO.Stream stream,
                long offset,
                long pageNumber,
                bool shouldParseTiffHeader,
                TiffHeaderInfoCacheItem cacheItem)
            {
                // The proxy path receives only the cached headers, not the whole cache item, and a
                // null cache item passes null headers.
                if (ImageWorkerSettings.UseIsolatedImageProcess)
                    return ProxyImage.FromStream(stream, offset, pageNumber, shouldParseTiffHeader, cacheItem?.Headers);

                return Drawing.Image.FromStream(stream, offset, pageNumber, shouldParseTiffHeader, cacheItem);
            }
        }
    }
}
