/*
 * Chooses the viewer initializer for one document by checking, in order, the display type in the
 * request, the full-text flag, whether the file type is a print stream, and the display type of
 * the rendition's file type. The first match decides, and any display type not listed gets the
 * default initializer. Each call returns a new initializer. Every initializer is built from the
 * same data provider and the context the factory was created with.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer
{
    /// <summary>
    /// Picks the initializer for a document: first from the display the caller asked for
    /// (destroyed object, HTML, OLE object, DICOM), then full text, then the rendition's file
    /// display type; anything else gets the default viewer.
    /// </summary>
    public class InitializerFactory
    {
        /// <summary>
        /// Set once in the constructor and passed unchanged to every initializer this factory
        /// creates.
        /// </summary>
        private readonly DocumentViewerProviderContext _providerContext;

        public InitializerFactory(DocumentViewerProviderContext providerContext)
        {
            // A null context throws here, so GetInitializer never has to check it.
            Guard.VerifyArgumentNotNull(providerContext, nameof(providerContext));

            _providerContext = providerContext;
        }

        public InitializerBase GetInitializer(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var context = _providerContext;
            // A requested display type overrides the file type. For example, a rendition whose
            // file type is PDF but whose request asks for HTML gets HtmlInitializer. Values with
            // no case here fall through to the checks below.
            switch (dataProvider.DisplayType)
            {
                case UnityViewerDisplayType.DestroyedObject:
                    return new DestroyedDocumentInitializer(dataProvider, context);
                case UnityViewerDisplayType.HTML:
                    return new HtmlInitializer(dataProvider, context);
                case UnityViewerDisplayType.OLEObject:
                // Excel requests use the OLE initializer, the same as OLE objects.
                case UnityViewerDisplayType.Excel:
                    return new OleInitializer(dataProvider, context);
                case UnityViewerDisplayType.OfficeIntegration:
                    return new ObaInitializer(dataProvider, context);
                // The VNA and cloud DICOM requests map to different initializers, as the
                // DICOMStudy and VNADICOMStudy file display types do below.
                case UnityViewerDisplayType.DicomVna:
                    return new VNADICOMInitializer(dataProvider, context);
                case UnityViewerDisplayType.CloudDicom:
                    return new DICOMInitializer(dataProvider, context);
            }

            // Checked only after the requested display types, so a requested HTML display still
            // wins over full text.
            if (dataProvider.IsFullText)
            {
                return new FullTextInitializer(dataProvider, context);
            }

            // Reached only when no earlier check matched. Rendition and its FileType must be set,
            // since both are read without a check.
            var fileType = dataProvider.Rendition.FileType;
            // Tested before the display-type switch, so a print-stream file type gets
            // PrintStreamInitializer whatever its DisplayType.
            if (fileType.IsPrintStreamFileType())
            {
                return new PrintStreamInitializer(dataProvider, context);
            }

            switch (fileType.DisplayType)
            {
                // Uses the same initializer as a requested DestroyedObject display.
                case DisplayType.DestroyedByRecordsManagement:
                    return new DestroyedDocumentInitializer(dataProvider, context);
                case DisplayType.Text:
                case DisplayType.RawText:
                    return new TextInitializer(dataProvider, context);
                case DisplayType.Image:
                // Image-rendered PDFs use the image initializer, not PDFInitializer.
                case DisplayType.ImageRenderedPdf:
                    return new ImageInitializer(dataProvider, context);
                case DisplayType.Pdf:
                    return new PDFInitializer(dataProvider, context);
                // Uses the same HtmlInitializer as the requested HTML case above.
                case DisplayType.HTML:
                case DisplayType.HTMLUnicode:
                    return new HtmlInitializer(dataProvider, context);
                case DisplayType.ElectronicForm:
                case DisplayType.VirtualElectronicForm:
                    return new EFormInitializer(dataProvider, context);
                case DisplayType.UnityForm_html:
                case DisplayType.UnityForm_image:
                    return new UnityFormInitializer(dataProvider, context);
                case DisplayType.Outlook:
                case DisplayType.EML:
                    return new OutlookInitializer(dataProvider, context);
                case DisplayType.LotusNotes:
                    return new IBMNotesInitializer(dataProvider, context);
                case DisplayType.PhysicalRecord:
                    return new PhysicalRecordInitializer(dataProvider, context);
                case DisplayType.DICOMStudy:
                    return new DICOMInitializer(dataProvider, context);
                case DisplayType.VNADICOMStudy:
                    return new VNADICOMInitializer(dataProvider, context);
                case DisplayType.EngineeringDrawing:
                    return new EngineeringDrawingInitializer(dataProvider, context);
                case DisplayType.ZippedHtmlArchive:
                    return new ZippedHtmlArchiveInitializer(dataProvider, context);
                case DisplayType.ZipCompressionArchive:
                    return new ZipCompressionArchiveInitializer(dataProvider, context);
                case DisplayType.MediaStream:
                    return new MediaStreamInitializer(dataProvider, context);
                case DisplayType.GeolocationMapState:
                    return new GeolocationMapStateInitializer(dataProvider, context);
                case DisplayType.CADDocument:
                    return new CADDcoumentInitializer(dataProvider, context);
                // Uses the same OleInitializer as requested OLE objects and Excel.
                case DisplayType.OleServer:
                case DisplayType.OleActivePage:
                    return new OleInitializer(dataProvider, context);
                case DisplayType.Audio:
                case DisplayType.AudioVideo:
                case DisplayType.AudioWAV:
                    return new MediaInitializer(dataProvider, context);
                // Covers every file display type without a case above.
                default:
                    return new DefaultInitializer(dataProvider, context);
            }
        }
    }
}
