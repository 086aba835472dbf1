/*
 * Converts an image rendition into a multi-page TIFF in the session's temp storage. It checks the
 * display type, fetches all pages as image content through DocumentDataProvider, and writes each
 * page to the same temp file path. The outcome is reported in a ConversionResult instead of by
 * throwing; only null arguments throw.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion;
using Meldanix.Drawing;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Extensions
{
    internal static class RenditionExtension
    {
        /// <summary>
        /// Converts the rendition to a multi-page tiff image.
        /// </summary>
        /// <param name="rendition">The rendition to convert.</param>
        /// <param name="session">The session used to obtain the pages; in addition, to create the
        /// temporary file.</param>
        /// <returns>
        /// A new <see cref="IConversionResult" /> indicating the status of the conversion and the
        /// multi-page tiff file.
        /// </returns>
        internal static IConversionResult ToMultiPageTiff(this Rendition rendition, Session session)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Starts as Unknown with no file, and every path below sets Result before returning.
            var results = new ConversionResult()
            {
                Result = ResultType.Unknown,
                TempFile = null
            };

            CoreWrappers.Interfaces.ITempFileWrapper file = null;

            try
            {
                // A rendition that is not an image is rejected before any temp file is created, so
                // nothing needs cleaning up on this path.
                if (rendition.FileType.DisplayType != DisplayType.Image)
                {
                    results.Result = ResultType.NotAnImage;
                    return results;
                }

                file = new TempFileWrapper(CoreUtility.GetTempFileStorage(session).CreateNewTempFile(ExtensionString.tif, false));

                var dataProvider = new DocumentDataProvider(session);
                var props = new GetPageProperties();
                props.GeneralProperties.ContentType = ContentType.Image;

                using (var pages = dataProvider.GetPages(rendition, PageRangeSet.AllPages(), props))
                {
                    // Each page is saved to the same FilePath as a Tiff, one SaveToFile call per
                    // page in the order the pages are returned; the page image is disposed after
                    // each save.
                    foreach (PageData page in pages)
                    {
                        using (var pageImage = Image.FromStream(page.Stream))
                        {
                            var imageSaveProps = new ImageSaveProps
                            {
                                FileType = ImageFileType.Tiff,
                                FileName = file.FilePath
                            };

                            pageImage.SaveToFile(imageSaveProps);
                        }
                    }
                }

                // The temp file is handed back only on success, and from then on the caller holds
                // it.
                results.Result = ResultType.Successful;
                results.TempFile = file;
            }
            catch (Exception ex)
            {
                IHEWriter.WriteError($"Unable to convert rendition with ID: {rendition.ID} and document ID: {rendition.Document.ID} to a multi-page tiff.");
                IHEWriter.WriteError(ex);
                results.Result = ResultType.Failure;
                // On failure the partly written temp file is disposed and TempFile stays null;
                // file is still null here if the exception came before the temp file was created.
                file?.Dispose();
            }

            return results;
        }
    }
}
