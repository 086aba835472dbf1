/*
 * Converts one drawing file to a PDF file through the shared Teigha setup held by the
 * TeighaControls singleton. The constructor starts a memory transaction and creates the exporter
 * only when that setup succeeded. ConvertToPdf reads the drawing, builds
 * TeighaPDFConversionProperties for it, writes the PDF and returns the page count. Dispose ends
 * the transaction and releases the exporter.
 */
using System;
using Teigha.Core;
using Teigha.TD;
using Meldanix;
using Meldanix.Logging;

namespace Meldanix.Core.Teigha
{
    using Globals = global::Teigha.Core.Globals;

    internal class TeighaPDFExport : IDisposable
    {
        OdPdfExport _Export;
        bool _IsInitialized;
        MemoryTransaction memTrans;

        public TeighaPDFExport()
        {
            // If the singleton failed to initialise, no transaction starts and _Export stays null,
            // so every ConvertToPdf call logs a message and returns 0.
            if (TeighaControls.Instance.IsInitialized)
            {
                memTrans = TeighaControls.Instance.MemoryManager.StartTransaction();
                _Export = TeighaControls.Instance.PdfExport.create();
            }
            if (_Export != null)
            {
                _IsInitialized = true;
            }
        }

        /// <summary>
        /// Converts a dwg file to pdf file
        /// </summary>
        /// <param name="dwgFile">Full Path to the input dwg file</param>
        /// <param name="pdfFile">Full Path to the output pdf file</param>
        /// <returns>Returns the number of pages/chucks the pdf is divided into</returns>
        public int ConvertToPdf(string dwgFile, string pdfFile, long docId, bool grayscale = false, uint backgroundColor = TeighaPDFConversionProperties.AUTOCAD_DEFAULT_BACKGROUND_COLOR)
        {
            // Stays 0 on any caught failure; it is set only after a zero export status.
            int pageCount = 0;
            if (_IsInitialized)
            {
                try
                {
                    using (OdDbDatabase db = TeighaControls.Instance.AppServices.readFile(dwgFile))
                    {

                        db.startTransaction();
                        using (TeighaPDFConversionProperties exportProperties = new TeighaPDFConversionProperties(db, grayscale, backgroundColor))
                        {
                            // kCreateAlways replaces any existing file at pdfFile.
                            using (OdStreamBuf stream = Globals.odrxSystemServices().createFile(pdfFile,
                                FileAccessMode.kFileWrite,
                                FileShareMode.kShareDenyNo,
                                FileCreationDisposition.kCreateAlways))
                            {
                                exportProperties.SetOutputStream(stream);
                                uint exportErrorStatus = _Export.exportPdf(exportProperties.ExportParams);
                                // A nonzero status becomes an ApplicationException carrying the
                                // code and the exporter's text for it. The catch below logs it, so
                                // the caller sees only the 0 return.
                                if (exportErrorStatus != 0U)
                                {
                                    throw new ApplicationException(String.Format("Unable to convert to PDF, error code:{0} message:{1}", exportErrorStatus, _Export.exportPdfErrorCode(exportErrorStatus)));
                                }
                                pageCount = exportProperties.PageCount;
                            }
                        }
                        db.endTransaction();

                    }
                }
                catch (ApplicationException e)
                {
                    // A message equal to the default ApplicationException text gives no detail, so
                    // the document id is logged instead. Exceptions of other types are not caught
                    // here and reach the caller.
                    if (e.Message.EqualsCurrentCultureIgnoreCase("Error in the Application."))
                    {
                        ErrorViewerWriter.WriteMessage($"Error Converting File {docId} to PDF ");
                    }
                    else
                    {
                        ErrorViewerWriter.WriteMessage(e.Message);
                    }
                }
            }
            else
            {
                ErrorViewerWriter.WriteMessage("Teigha Controls Not Initialized");
            }

            return pageCount;
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            if (_Export != null)
            {
                _Export.Dispose();
            }
        }

        public virtual void Dispose(bool disposing)
        {
            // The memory transaction is stopped only when an exporter was created.
            if (disposing && _Export != null)
            {
                TeighaControls.Instance.MemoryManager.StopTransaction(memTrans);
                _Export.Dispose();
            }

        }
    }
}
