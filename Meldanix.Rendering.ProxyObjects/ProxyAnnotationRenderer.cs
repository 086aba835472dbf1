using System;
using System.IO;
using Meldanix.Rendering.Annotations;
using Meldanix.Rendering.Common;
using Meldanix.Drawing;
using Meldanix.PDF;
using PIM;

namespace Meldanix.Rendering.ProxyObjects
{
    /// <summary>
    /// Processes an image with <see cref="IAnnotationCollection"/> using an isolated process. 
    /// This may return an image in your preferred type
    /// <see cref="ImageSaveProps.FileType"/>. Currently does not support creating a <see cref="PDFPage"/> 
    /// with annotations.
    /// </summary>
    public class ProxyAnnotationRenderer : ProxyObject, IAnnotationRenderer
    {
        /// <summary>
        /// Cast to ImageFileType as the default SaveFormat, paired with the "tif" extension default
        /// below.
        /// </summary>
        private const int TemplateSaveFileType = 1001;
        private const int FileBufferSize = 4096;

        /// <summary>
        /// The worker is created when the renderer is constructed and is released only through
        /// Dispose.
        /// </summary>
        private PIM.IPIMWorker<ImageProperties, ImageProperties> _worker = PIMManager.GetWorker<ImageProperties, ImageProperties>(PIMTYPE.ObImgLib);
        
        /// <inheritdoc />
        public ImageFileType SaveFormat { get; set; } = (ImageFileType)TemplateSaveFileType;
        /// <inheritdoc />
        public string SaveFormatExtension { get; set; } = "tif";
        private string _tempDirectory = string.Empty;
        /// <inheritdoc />
        public string TempDirectory
        {
            get 
            {
                // A null or empty value falls back to the shared PIM temp directory, so assigning
                // an empty string restores the default.
                if (string.IsNullOrEmpty(_tempDirectory))
                    return PIMManager.TempDirectory;

                return _tempDirectory; 
            }
            set { _tempDirectory = value; }
        }

        /// <inheritdoc />
        public bool OwnTempFileDisposal { get; set; }

        /// <inheritdoc />
        public IImage RenderImage(IAnnotationCollection annotations)
        {
            var payload = new ImageProperties
            {
                ImageCommand = Common.Command.ProcessAnnotations,
                ProxyAnnotations = new ProxyAnnotationCollection
                {
                    RequireColorBitmap = annotations.RequireColorBitmap,
                    TempDirectory = TempDirectory
                }
            };

            // get an image to be annotated as an on disk file
            var imgFile = PIMManager.GetUniqueTempFile();
            // The target image is handed to the worker as a file path, so it must be written as
            // TIFF before Send.
            payload.ProxyAnnotations.TargetImageAsFilePath = imgFile;

            // Save this images to disk
            annotations.TargetImage.SaveToFile(new ImageSaveProps() { FileName = imgFile, FileType = ImageFileType.TIFF });

            // images are sent across the bridge as on disk temp files
            foreach (var annotation in annotations.Annotations)
            {
                // Each caller annotation is disposed once copied into its proxy form; the
                // collection's annotations cannot be reused after RenderImage.
                using (annotation)
                {
                    // Image annotation is sent through as an on disk image
                    var sendThisAnnotation = new ProxyAnnotation
                    {
                        Properties = annotation.Properties
                    };
                    // Only annotations with a source image get a temp TIFF; others travel with
                    // their properties alone.
                    if (annotation.SourceImage != null)
                    {
                        var tiffFile = PIMManager.GetUniqueTempFile();
                        // Save this images to disk
                        annotation.SourceImage.SaveToFile(new ImageSaveProps
                        {
                            FileName = tiffFile,
                            FileType = ImageFileType.TIFF
                        });
                        sendThisAnnotation.SourceImageAsFilePath = tiffFile;
                    }
                    payload.ProxyAnnotations.Annotations.Add(sendThisAnnotation);
                }
            }

            // render
            var response = _worker.Send(payload);

            // Proxy annotations are disposed after the worker replies, since the worker needs
            // their temp files during Send.
            payload.ProxyAnnotations.Annotations.ForEach(pa => pa.Dispose());

            // Request the temp file for the annotated image
            var stream = new FileStream(response.FinalImageFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, FileBufferSize, FileOptions.DeleteOnClose);
            return Meldanix.Drawing.Image.FromStream(stream);
        }

        /// <summary>
        /// This method in the isolated project <see cref="ProxyAnnotationRenderer"/> throws a not implemented exception.
        /// </summary>
        public PDFPage RenderPDF(IAnnotationCollection annotationCollection)
        {
            throw new NotImplementedException();
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _worker.Dispose();
                }
                disposedValue = true;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
